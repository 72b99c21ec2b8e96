using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    static void Lobby()
    {
        Play.Fresh();
        Play.Do("wait 5", "click AcceptermsofService", "wait 1");
    }

    [Fact]
    public void ProfileEditsTheNameAndTheAvatar()
    {
        Lobby();
        Play.Do("click OpenProfileMenu", "click EditButton", "type Username Neo", "click CancelButton");
        Assert.Null(GameObject.Find("ProfileMenu/Username"));
        Play.Do("click EditButton", "type Username Neo", "click EditUsername", "wait 1");
        Assert.Equal("Neo", (string)Play.Db($"Users/{Play.Uid}/UserName"));
        Assert.Contains("UsernameText: Neo", Play.Show());

        Play.Do("click OpenAvatarMenu", "click avatar2", "wait 1");
        Assert.Equal("avatar2", (string)Play.Db($"Users/{Play.Uid}/UserSettings/Avatar"));
        Assert.Contains("Avatar: Avatars/avatar2", Play.Show());
    }

    [Fact]
    public void SettingTogglesFlipAndAreSaved()
    {
        Lobby();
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

    static List<string[]> Rows()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.CompareTag("RankTag")).Select(t => new[]
        {
            t.GetChild(0).GetComponent<Text>().text, t.GetChild(1).GetComponent<Text>().text, t.GetChild(2).GetComponent<Text>().text,
            t.GetChild(4).gameObject.activeSelf ? "me" : ""
        }).ToList();
    }

    [Fact]
    public void LeaderboardRanksByElo()
    {
        Lobby();
        string me = (string)Play.Db($"Users/{Play.Uid}/UserName");
        Host.Run(() =>
        {
            for (int i = 0; i < 12; i++)
                FirebaseDatabase.DefaultInstance.GetReference("Users/rival" + i).UpdateChildrenAsync(new Dictionary<string, object>
                {
                    ["UserName"] = "Rival" + i, ["ActiveScene"] = "Lobby", ["Progression"] = new Dictionary<string, object> { ["Elo"] = 1600 + i }
                });
        });
        Play.Restart();
        Play.Do("wait 5", "click OpenLeaderBoard");
        var rows = Rows();
        Assert.Equal(new[] { "1", "Rival11", "1611", "" }, rows[0]);
        Assert.Equal(new[] { "12", "Rival0", "1600", "" }, rows[11]);
        var mine = rows.Where(r => r[3] == "me").ToList();
        Assert.NotEmpty(mine);
        Assert.All(mine, r => Assert.Equal(new[] { "13", me, "1500", "me" }, r));
        Assert.Contains(rows.Skip(13), r => r[0] == "9" && r[1] == "Rival3");
    }

    [Fact]
    public void SupportRequestAndAnswer()
    {
        Lobby();
        Play.Do("click OpenSendSupportMessage", "type InputSupportDetail Where are my coins?", "click SupportButton", "wait 1");
        string uid = Play.Uid;
        string id = Firebase.Store.Read()["db"]["Support"][uid].AsObject().First().Key;
        Assert.Equal("Where are my coins?", (string)Play.Db($"Support/{uid}/{id}/Request"));
        Assert.False((bool)Play.Db($"Support/{uid}/{id}/IsRead"));

        Host.Run(() => FirebaseDatabase.DefaultInstance.GetReference($"Support/{uid}/{id}").UpdateChildrenAsync(
            new Dictionary<string, object> { ["Response"] = "In your purse." }));
        Play.Restart();
        Play.Do("wait 5", "click OpenSendSupportMessage", "wait 1");
        Assert.Contains("SupportTitleText: Where are my coins?...", Play.Show());
        Play.Do("click SupportIsReadImage", "wait 1");
        Assert.Contains("SupportDetailText: In your purse.", Play.Show());
        Assert.True((bool)Play.Db($"Support/{uid}/{id}/IsRead"));
    }

    [Fact]
    public void BoardCarouselSnapsAndKeepsItsPlace()
    {
        Lobby();
        Play.Do("set Scrollbar Horizontal 0.4", "wait 1");
        float snap = 1f / 3f;
        Assert.Equal(snap, PlayerPrefs.GetFloat("SnapValue"), 3);
        Assert.Equal(snap, GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value, 3);
        Play.Restart();
        Play.Do("wait 5");
        Assert.Equal(snap, GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value, 3);
    }
}
