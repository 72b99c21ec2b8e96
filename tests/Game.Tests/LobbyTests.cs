/*
 * Lobby features are driven the way a player would use them, and their effects are checked in two
 * places. Each test calls Lobby() for a new data folder and database and a run past the terms of
 * service. It then issues Play.Do commands and checks the stored result through Play.Db, which
 * reads the database file, and the screen through Play.Show. Play.Restart starts the next run on
 * the same folder, so data written earlier or injected with Host.Run or Play.Set is what that run
 * loads. The statics shared by these tests are why the RuleTests assembly attribute turns parallel
 * runs off.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// A new machine whose start has finished, with the terms accepted; every lobby test begins
    /// here because the terms window is open until it is accepted.
    /// </summary>
    static void Lobby()
    {
        Play.Fresh();
        Play.Do("wait 5", "click AcceptermsofService", "wait 1");
    }

    [Fact]
    public void ProfileEditsTheNameAndTheAvatar()
    {
        Lobby();
        // CancelButton drops the typed name, and the Username field is then no longer found under
        // ProfileMenu; only the second edit, committed with EditUsername, reaches the database.
        Play.Do("click OpenProfileMenu", "click EditButton", "type Username Neo", "click CancelButton");
        Assert.Null(GameObject.Find("ProfileMenu/Username"));
        // The wait gives the write time to land, because Play.Db reads the database file rather
        // than the client's memory.
        Play.Do("click EditButton", "type Username Neo", "click EditUsername", "wait 1");
        Assert.Equal("Neo", (string)Play.Db($"Users/{Play.Uid}/UserName"));
        Assert.Contains("UsernameText: Neo", Play.Show());

        // The avatar is stored by its bare name, while the screen shows the sprite under its
        // Avatars/ path.
        Play.Do("click OpenAvatarMenu", "click avatar2", "wait 1");
        Assert.Equal("avatar2", (string)Play.Db($"Users/{Play.Uid}/UserSettings/Avatar"));
        Assert.Contains("Avatar: Avatars/avatar2", Play.Show());
    }

    [Fact]
    public void SettingTogglesFlipAndAreSaved()
    {
        Lobby();
        // Each toggle is clicked once. The asserted values are the states after one flip, and
        // clicking Sound a second time turns it back to true.
        Play.Do("click OpenOptions", "click Sound", "click Music", "click Chat", "click Autoroll", "wait 1");
        string uid = Play.Uid;
        Assert.False((bool)Play.Db($"Users/{uid}/UserSettings/Sound"));
        Assert.True((bool)Play.Db($"Users/{uid}/UserSettings/Music"));
        Assert.False((bool)Play.Db($"Users/{uid}/UserSettings/GamePlay/Chat"));
        Assert.False((bool)Play.Db($"Users/{uid}/UserSettings/GamePlay/AutoRoll"));
        string show = Play.Show();
        Assert.Contains("Sound: off", show);
        Assert.Contains("Music: on", show);
        Play.Do("click Sound", "wait 1");
        Assert.True((bool)Play.Db($"Users/{uid}/UserSettings/Sound"));
    }

    /// <summary>
    /// One row per object tagged RankTag, with the text of children 0, 1 and 2 (rank, name, Elo).
    /// Child 4 being active marks the player's own row as "me". Rows come in FindObjectsOfType
    /// order, and the assertions rely on that order.
    /// </summary>
    static List<string[]> Rows()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.CompareTag("RankTag")).Select(t => new[]
        {
            t.GetChild(0).GetComponent<Text>().text, t.GetChild(1).GetComponent<Text>().text, t.GetChild(2).GetComponent<Text>().text,
            t.GetChild(4).gameObject.activeSelf ? "me" : ""
        }).ToList();
    }

    /// <summary>
    /// Writes a rival's user record directly as another client would. UpdateChildrenAsync merges
    /// fields, so calling it again with the same id only changes that rival's Elo.
    /// </summary>
    static void Rival(string id, int elo)
    {
        Host.Run(() => FirebaseDatabase.DefaultInstance.GetReference("Users/" + id).UpdateChildrenAsync(new Dictionary<string, object>
        {
            ["UserName"] = id, ["ActiveScene"] = "Lobby", ["Progression"] = new Dictionary<string, object> { ["Elo"] = elo }
        }));
    }

    /// <summary>The first opening after a start: the top ten, then the four ahead of the player, the player and the four after, each rank once.</summary>
    [Fact]
    public void LeaderboardListsTheTopTenAndThePlayersNeighbours()
    {
        Lobby();
        string me = (string)Play.Db($"Users/{Play.Uid}/UserName");
        // The 14 rivals at 1600 to 1613 take ranks 1 to 14, the player at 1500 is 15th, and 1401
        // and 1400 are 16th and 17th. Ranks 1 to 10 are the top ten, 11 to 14 are the four ahead,
        // and only two come after, so 17 rows.
        for (int i = 0; i < 14; i++) Rival("ahead" + i, 1600 + i);
        Rival("behind0", 1400);
        Rival("behind1", 1401);
        // The leaderboard is checked at the first opening after a start, so the rivals are written
        // before a restart.
        Play.Restart();
        Play.Do("wait 5", "click OpenLeaderBoard");
        var rows = Rows();
        Assert.Equal(Enumerable.Range(1, 17).Select(r => r.ToString()), rows.Select(r => r[0]));
        Assert.Equal(new[] { "1", "ahead13", "1613", "" }, rows[0]);
        Assert.Equal(new[] { "14", "ahead0", "1600", "" }, rows[13]);
        Assert.Equal(new[] { "15", me, "1500", "me" }, rows[14]);
        Assert.Equal(new[] { "17", "behind0", "1400", "" }, rows[16]);

        // Ten players ahead: the player is 11th, listed after the top ten.
        for (int i = 0; i < 4; i++) Rival("ahead" + i, 1450 + i);
        // ahead0 to ahead3 are moved to 1450 to 1453, so only ahead4 to ahead13 lead and the
        // player is 11th. The four ahead already sit in the top ten and the next four below are 12
        // to 15, so 15 rows, each rank once.
        Play.Restart();
        Play.Do("wait 5", "click OpenLeaderBoard");
        rows = Rows();
        Assert.Equal(Enumerable.Range(1, 15).Select(r => r.ToString()), rows.Select(r => r[0]));
        Assert.Equal(new[] { "11", me, "1500", "me" }, rows[10]);
    }

    [Fact]
    public void SupportRequestAndAnswer()
    {
        Lobby();
        Play.Do("click OpenSendSupportMessage", "type InputSupportDetail Where are my coins?", "click SupportButton", "wait 1");
        string uid = Play.Uid;
        // The request's generated key is read from the raw store; the new user has one request
        // only, so First() is that one.
        string id = Firebase.Store.Read()["db"]["Support"][uid].AsObject().First().Key;
        Assert.Equal("Where are my coins?", (string)Play.Db($"Support/{uid}/{id}/Request"));
        Assert.False((bool)Play.Db($"Support/{uid}/{id}/IsRead"));

        // The support team's answer, written as a separate party.
        Host.Run(() => FirebaseDatabase.DefaultInstance.GetReference($"Support/{uid}/{id}").UpdateChildrenAsync(
            new Dictionary<string, object> { ["Response"] = "In your purse." }));
        // A second, already answered request under a fixed key, so the inbox has two answered
        // items after the restart.
        Play.Set($"Support/{uid}/older", new Dictionary<string, object> { ["Request"] = "Hello", ["Response"] = "Hi", ["IsRead"] = false });
        Play.Restart();
        Play.Do("wait 5", "click OpenSendSupportMessage", "wait 1");
        // Each answered request is listed once.
        var items = Object.FindObjectsOfType<SupportDetails>();
        // Titles are sorted before comparing, so the order the items are found in does not matter.
        Assert.Equal(new[] { "Hello", "Where are my coins?" }, items.Select(i => i.SupportTitle).OrderBy(t => t));
        Assert.Contains("SupportTitleText: Where are my coins?...", Play.Show());
        Assert.All(items, i => Assert.Equal("Unread", i.SupportIsReadImage.sprite.name));
        // The inbox grows from its own height by 240 an answer.
        Assert.Equal(100 + 2 * 240, GameObject.FindWithTag("SupportInbox").GetComponent<RectTransform>().sizeDelta.y);
        // Both opened in one run: each is marked read.
        for (int i = 0; i < items.Length; i++)
        {
            // The support window is opened again on every pass. The detail text shown must be that
            // item's SupportDetail, and closing it leaves IsRead true in the database.
            Play.Do("click OpenSendSupportMessage", $"click SupportIsReadImage#{i + 1}", "wait 1");
            Assert.Contains("SupportDetailText: " + items[i].SupportDetail, Play.Show());
            Play.Do("click CloseCurrentWindow", "wait 1");
            Assert.True((bool)Play.Db($"Support/{uid}/{items[i].SupportID}/IsRead"));
        }
    }

    [Fact]
    public void BoardCarouselSnapsAndKeepsItsPlace()
    {
        Lobby();
        // Setting the bar to 0.4 leaves it at 1/3 (checked to three decimals). The same value is
        // kept in PlayerPrefs under SnapValue and comes back after a restart.
        Play.Do("set Scrollbar Horizontal 0.4", "wait 1");
        float snap = 1f / 3f;
        Assert.Equal(snap, PlayerPrefs.GetFloat("SnapValue"), 3);
        Assert.Equal(snap, GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value, 3);
        Play.Restart();
        Play.Do("wait 5");
        Assert.Equal(snap, GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value, 3);
    }
}
