/*
 * On a click, loads the scene named in SceneName through an intermediate "Transaction" scene. It
 * maps "Gameplay" and "Lobby" to their landscape variants when PlayerPrefs "isIpad" is 1; a
 * missing key reads as 0. For Gameplay it also turns bot mode on and loads the Classic board. The
 * target scene and a 2-second delay go onto User, which TransactionManager reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Linq;

public class SceneLoadManager : MonoBehaviour, IPointerClickHandler
{
    public string SceneName;
    public bool isAlreadyClicked;
    string path = "Boards/";

    // Start is called before the first frame update
    void Start()
    {
        isAlreadyClicked = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // isAlreadyClicked stops a second click from loading Transaction again while the first
        // load is pending.
        if (SceneName != string.Empty && !isAlreadyClicked)
        {
            if (SceneName == "Gameplay")
            {
                Singleton<User>.Instance.IsBotOn = true;

                if (PlayerPrefs.GetInt("isIpad") != 1)
                {
                    SceneName = "Gameplay";
                }
                else
                {
                    SceneName = "LandscapeGameplay";
                }

                Singleton<User>.Instance.activeBoard = ReadSpecificBoard(BoardTypes.Classic);
            }

            if (SceneName == "Lobby")
            {
                if (PlayerPrefs.GetInt("isIpad") != 1)
                {
                    SceneName = "Lobby";
                }
                else
                {
                    SceneName = "LandScapeLobby";
                }
            }

            Singleton<User>.Instance.TransactionScene = SceneName;
            Singleton<User>.Instance.TransactionTime = 2f;

            // Additive mode keeps the current scene visible until TransactionManager loads the
            // target.
            SceneManager.LoadScene("Transaction", LoadSceneMode.Additive);

            isAlreadyClicked = true;
        }
    }

    private Board ReadSpecificBoard(BoardTypes type)
    {
        // Loads every Board under Resources/Boards/ and takes the first Classic one; First throws
        // InvalidOperationException if there is none.
        return Resources.LoadAll(path, typeof(Board)).Cast<Board>().First(x => x.boardTypes == type);
    }
}
