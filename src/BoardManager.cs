/*
 * Start loads every Board asset from Resources/Boards, picks the one matching boardType and sets
 * the localized title and icon, then AssambleTheLobby starts one coroutine chosen by type.
 * CheckActivity waits for login before writing the free-game count or bet and toggling the button
 * against the activation level. SellPackageControl waits for the product list before pricing and
 * wiring the pack. UpdateBetandTime copies this tile's bet, turn time and board into the User
 * singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System.Collections;

/// <summary>
/// Drives one lobby tile: finds its Board asset by type, shows label and icon, then either the
/// stake, free-game count and level lock, or the starter-pack offer.
/// </summary>
public class BoardManager : MonoBehaviour
{
    public BoardTypes boardType;
    public Board thisBoard;
    public Image BoardImage;
    public Text BoardType;
    public Text BoardRange;
    public GameObject LockedIcon;
    private User user;
    public List<Board> boardsList = new List<Board>();
    string path = "Boards/";

    void Start()
    {
        boardsList = ReadAll();
        // Needs a Board asset with this type; if several share it, the first in sorted order is
        // used.
        thisBoard = boardsList.Find(x => x.boardTypes == boardType);
        user = Singleton<User>.Instance;
        // Fast and StarterPack titles are not set here; StarterPack gets its title in
        // SellPackageControl.
        if(thisBoard.boardTypes != BoardTypes.Fast && thisBoard.boardTypes != BoardTypes.StarterPack)
        {
            BoardType.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue(thisBoard.boardTypes.ToString().ToUpper());
        }
        else if(thisBoard.boardTypes == BoardTypes.StarterPack)
        {

        }
        SetBoardImage();
        AssambleTheLobby();
	}

    List<Board> ReadAll()
    {
        List<Board> list = Resources.LoadAll(path, typeof(Board)).Cast<Board>().ToList();
        // Sort uses Board's default comparer, and the resulting order decides which asset Find
        // returns.
        list.Sort();
        return list;

    }
    /// <summary>
    /// Re-runs the icon and lobby setup; each call starts another coroutine.
    /// </summary>
    public void RefreshBoardValues()
    {
        SetBoardImage();
        AssambleTheLobby();
    }

    public void AssambleTheLobby()
    {
        // Fast and BackGammon tiles get no stake or lock check.
        if (thisBoard.boardTypes != BoardTypes.Fast && thisBoard.boardTypes != BoardTypes.StarterPack && thisBoard.boardTypes != BoardTypes.BackGammon)
        {
            StartCoroutine(CheckActivity());
        }
        else if (thisBoard.boardTypes == BoardTypes.StarterPack)
        {
            StartCoroutine(SellPackageControl());
        }
    }
    public IEnumerator CheckActivity()
    {
        // Waits because games played, level and bet all depend on the logged-in user.
        yield return new WaitUntil(() => user.IsLogin);
        if(user.Games < 3 && thisBoard.boardTypes == BoardTypes.Classic)
        {
            // Classic shows remaining free games instead of the bet: with 1 game played it shows
            // "2X " plus the uppercased "3Free" text.
            BoardRange.text = (3 - user.Games).ToString() + "X " + Extentions.GetLangValue("3Free").ToUpper();
        }
        else if (thisBoard.boardTypes == BoardTypes.StarterPack)
        {
        }
        else
        {
            if (BoardRange)
            {
                BoardRange.text = Singleton<EconomyManager>.Instance.CalculateBoardBet(thisBoard).ToString();
            }
        }
        // Any exception here is only logged, so the coroutine still ends normally.
        try
        {
            Button gameButton = GetComponent<Button>();
            // The lock icon is hidden only once the level reaches activationLevel, e.g. level 5
            // unlocks a board with activationLevel 5; below it only the button is disabled.
            if (user.Level >= thisBoard.activationLevel)
            {
                if (gameButton)
                {
                    gameButton.enabled = true;
                }
                if (LockedIcon)
                {
                    LockedIcon.SetActive(false);
                }
            }
            else if (gameButton)
            {
                gameButton.enabled = false;
            }

        }
        catch
        {
            Debug.Log("Smth missing");
        }
    }

    public IEnumerator SellPackageControl()
    {
        var purchaseManager = Singleton<PurchaseManager>.Instance;
        // Price and purchase both use product index 6, so the list must hold at least seven
        // entries or the catch logs an error.
        yield return new WaitUntil(() => purchaseManager.productList.Count > 0);
        try
        {
            BoardType.text = Extentions.GetLangValue("SpecialPack1");
            // The price label is taken from the tile's third child.
            var priceText = gameObject.transform.GetChild(2).GetComponent<Text>();
            priceText.text = purchaseManager.productList[6].priceString;
            purchaseManager.boardManager = this;
            // Owning "WelcomePack" disables the tile and replaces the price with the
            // already-purchased text.
            if (!Singleton<User>.Instance.IAPIDs.Contains("WelcomePack"))
            {
                GetComponent<Button>().enabled = true;
                // Each run of this coroutine adds another click listener.
                GetComponent<Button>().onClick.AddListener(delegate { SellButtonAction(); });
            }
            else
            {
                Debug.LogWarning("yok");
                GetComponent<Button>().enabled = false;
                GetComponent<Button>().interactable = false;
                priceText.text = Extentions.GetLangValue("AlreadyPurch");
            }
        }
        catch
        {
            Debug.LogError("null iap");
        }
    }

    public void SetBoardImage()
    {
        BoardImage.sprite = thisBoard.boardIconSprite;
    }

    public void UpdateBetandTime()
    {
        // IsLeftTraining is set to true on every selection, along with the bet, turn time and
        // board.
        Singleton<User>.Instance.ActiveGameBet = Singleton<EconomyManager>.Instance.CalculateBoardBet(thisBoard);
        Singleton<User>.Instance.ActiveGameTime = thisBoard.turnTime;
        Singleton<User>.Instance.IsLeftTraining = true;
        Singleton<User>.Instance.activeBoard = thisBoard;
    }

    private void SellButtonAction()
    {
        Singleton<PurchaseManager>.Instance.BuyConsumable(6);
        Debug.Log("buy starter pack plx");
    }
}
