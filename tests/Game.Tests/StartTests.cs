/*
 * First starts and the lobby, windows and language screens are checked on a new machine each test.
 * Play.Fresh can take a language, which sets the start-up text and the stored language code.
 * Checks use Play.Show for the screen, Play.Db for the database file, and Host or PlayerPrefs for
 * scene and device state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartSignsInAGuestAndOpensTheLobby()
    {
        Play.Fresh("German");
        // The loading text is already in the chosen language before the start finishes.
        Assert.Contains("Loading: Beladung", Play.Show());
        Play.Do("wait 5");
        Assert.Equal("Lobby", Host.ActiveScene);
        Assert.Equal(0, PlayerPrefs.GetInt("isIpad"));
        string uid = Play.Uid;
        // A new guest account: 2000 coins, level 1, anonymous, the chosen language's code and a
        // name beginning Guest.
        Assert.Equal(2000, (int)Play.Db($"Users/{uid}/Progression/Coins"));
        Assert.Equal(1, (int)Play.Db($"Users/{uid}/Progression/Level"));
        Assert.Equal("anonymous", (string)Play.Db($"Users/{uid}/UserType"));
        Assert.Equal("de", (string)Play.Db($"Users/{uid}/UserSettings/Language"));
        Assert.StartsWith("Guest", (string)Play.Db($"Users/{uid}/UserName"));
    }

    [Fact]
    public void LobbyShowsThePlayerAndTheBoards()
    {
        Play.Fresh();
        Play.Do("wait 5");
        string show = Play.Show();
        Assert.Contains("UserName: Guest", show);
        Assert.Contains("Coins: 2000", show);
        Assert.Contains("Level: 1", show);
        Assert.Contains("xptext: %0", show);
        Assert.Contains("BoardType: CLASSIC", show);
        Assert.Contains("BoardRange: 3X FREE", show);
        Assert.Contains("BoardRange: 300", show);
        Assert.Contains("BoardType: Welcome Pack", show);
        Assert.Contains("BoardRange: $6.99", show);
        // The classic board has no lock icon for a new player.
        Assert.Null(GameObject.Find("BoardClassic/LockedIcon"));
    }

    [Fact]
    public void WindowsOpenAndClose()
    {
        Play.Fresh();
        Play.Do("wait 5");
        Assert.Contains("window TermsOfService", Play.Show());
        Play.Do("click ReadTermsOfService");
        // Reading the terms only opens a link; the window stays open until it is accepted.
        Assert.Contains(Host.Output, l => l.StartsWith("open http"));
        Play.Do("click AcceptermsofService", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("TermsofServiceAccepted"));
        Assert.DoesNotContain("window TermsOfService", Play.Show());

        Play.Do("click OpenHowToPlay");
        Assert.NotNull(GameObject.Find("HowToPlay/EnHow"));
        // Only the English how-to page is present for an English start.
        Assert.Null(GameObject.Find("HowToPlay/TrHow"));
        Play.Do("click CloseCurrentWindow", "wait 1");
        Assert.DoesNotContain("window HowToPlay", Play.Show());

        Play.Do("click OpenOptions");
        Assert.NotEqual("", GameObject.Find("Options/Tips/TipTextObject").GetComponent<Text>().text);

        // The Other choice shows a message, not a login window.
        Play.Do("click Other");
        Assert.Null(GameObject.Find("Login(Clone)"));
        Assert.NotNull(GameObject.Find("Message(Clone)"));
    }

    [Fact]
    public void ChosenLanguageIsSavedAndShown()
    {
        Play.Fresh();
        Play.Do("wait 5", "click OpenLanguages", "click de", "wait 1");
        Assert.Equal("de", (string)Play.Db($"Users/{Play.Uid}/UserSettings/Language"));
        Assert.Contains("Tr: Türkisch", Play.Show());
        Play.Do("click OpenLanguages");
        Assert.NotNull(GameObject.Find("Languages/de/Tick"));
        Assert.Null(GameObject.Find("Languages/en/Tick"));
        // German is ticked alone, and the flag uses the second language image.
        Assert.Equal("LanguageImage2", GameObject.Find("Flag").GetComponent<Image>().sprite.name);
        // The in-game question before doubling is German too.
        Play.Do("click CloseCurrentWindow", "click AcceptermsofService", "click TrainingTile", "wait 9");
        // A training game shows its doubling question from the German table, and that entry is not
        // empty.
        Assert.Equal(LanguageDictionary.DE["Double?"], Object.FindObjectOfType<GameplayLanguageManager>().wantToDouble.text);
        Assert.NotEmpty(LanguageDictionary.DE["Double?"]);
    }

    [Fact]
    public void PolishHasOneCode()
    {
        Play.Fresh("Polish");
        Play.Do("wait 5");
        // Polish is stored under the single code po and shown with the seventh flag image.
        Assert.Equal("po", (string)Play.Db($"Users/{Play.Uid}/UserSettings/Language"));
        Assert.Contains("Po: " + LanguageDictionary.PO["Polski"], Play.Show());
        Assert.Equal("LanguageImage7", GameObject.Find("Flag").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void RegisteredUserIsLoggedInAgainAtTheNextRun()
    {
        Play.Fresh();
        Play.Do("wait 5", "click OpenSignUp",
            "type Canvas/SignUpMenu/EmailInput ada@example.com",
            "type Canvas/SignUpMenu/UserNameInput Ada",
            "type Canvas/SignUpMenu/PasswordInput secret1",
            "click Canvas/SignUpMenu/SignupButton", "wait 3");
        // A bet stored with a fraction is read as the number it is.
        Play.Set($"Users/{Play.Uid}/Progression/CurrentLevelBet", 240.5);
        // The count is taken before the restart so that only errors raised while loading the
        // fractional bet are measured.
        int errors = Debug.Exceptions.Count;
        Play.Restart();
        Play.Do("wait 5");
        Assert.Equal(errors, Debug.Exceptions.Count);
        // After the restart the account signs in as registered with its name, and the bet keeps
        // its fraction as a float.
        Assert.Equal(240.5f, User.Instance.CurrentLevelBet);
        string show = Play.Show();
        Assert.Contains("UserName: Ada", show);
        Assert.Contains("Coins: 2000", show);
        Assert.Equal("registered", User.Instance.UserType);
    }
}
