/*
 * Daily rewards, the shop and the rewarded ad are each checked through the coins, XP and dates
 * they store. Lobby gives every test a new guest, whose coins start at 2000. Spin and scratch
 * locks are moved past by backdating the stored dates with Play.Set and restarting, so the next
 * run reads them as an earlier day. Purchases only pay after
 * UnityPurchasing.PayNextPurchaseForTest.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class RewardTests
{
    static void Lobby()
    {
        Play.Fresh();
        Play.Do("wait 5", "click AcceptermsofService", "wait 2");
    }

    /// <summary>
    /// The stored coin count, read from the database file each time.
    /// </summary>
    static int Coins { get { return (int)Play.Db($"Users/{Play.Uid}/Progression/Coins"); } }

    /// <summary>What a spin can grant: coins or XP.</summary>
    static int Gains { get { return Coins - 2000 + (int)Play.Db($"Users/{Play.Uid}/Progression/XP"); } }

    /// <summary>
    /// The spin is open on the first run. After one spin it records the current time and the screen
    /// counts down from just under four hours.
    /// </summary>
    [Fact]
    public void QuickSpinGrantsARewardThenLocksForFourHours()
    {
        Lobby();
        Assert.True(User.Instance.SpinUnlocked);
        Play.Do("click SpinWheel", "click Spin", "wait 5");
        int gains = Gains;
        Assert.True(gains > 0);
        // The date is stored as local text and parsed back; it must be less than a minute old.
        var last = DateTime.Parse((string)Play.Db($"Users/{Play.Uid}/Spin/LastSpinDate"));
        Assert.True((DateTime.Now - last).TotalMinutes < 1);
        Assert.False(User.Instance.SpinUnlocked);
        Assert.Contains("Countdown: 03 : 59 :", Play.Show());
        Assert.Contains("SpinWheel (disabled)", Play.Show());
        // The window is still open; a locked wheel pays nothing.
        Play.Do("click Spin", "wait 5");
        // A second spin while locked changes neither coins nor XP.
        Assert.Equal(gains, Gains);

        // The next day: the streak goes on, and a coin reward right after the start is booked.
        string uid = Play.Uid;
        int streak = (int)Play.Db($"Users/{uid}/Spin/SpinStreak");
        // Five hours back is past the four-hour lock, and yesterday's day of the month keeps the
        // streak going, so the streak rises by one.
        Play.Set($"Users/{uid}/Spin/LastSpinDate", DateTime.Now.AddHours(-5).ToString());
        Play.Set($"Users/{uid}/Spin/LastSpinDay", DateTime.Now.AddDays(-1).Day);
        Play.Restart();
        Play.Do("wait 7");
        Assert.True(User.Instance.SpinUnlocked);
        int coins = Coins;
        Play.Do("click SpinWheel");
        // Every slot gets spinId 7, so whichever slot the wheel stops on pays that id's reward,
        // which here is 1000 coins.
        foreach (var slot in UnityEngine.Object.FindObjectsOfType<SpinItem>()) slot.spinId = 7;
        Play.Do("click Spin", "wait 5");
        Assert.Equal(coins + 1000, Coins);
        Assert.Equal(streak + 1, (int)Play.Db($"Users/{uid}/Spin/SpinStreak"));
    }

    static void Scratch(int day)
    {
        // Eight drags from the cover onto a day's square scratch it open.
        for (int i = 0; i < 8; i++) Play.Do($"drag Above{day} Day{day}");
        Play.Do("wait 1");
    }

    [Fact]
    public void LuckyScratchRevealsADigitADayAndPaysOnTheFourth()
    {
        Lobby();
        Play.Do("click ScratchImage");
        Scratch(1);
        // The day's digit is stored from 1 to 9 and drawn with the sprite one lower, so a 5 shows
        // as Numbers4.
        int digit = (int)Play.Db($"Users/{Play.Uid}/LuckyScratch/Digits/0");
        Assert.InRange(digit, 1, 9);
        Assert.Equal(1, (int)Play.Db($"Users/{Play.Uid}/LuckyScratch/Day"));
        string show = Play.Show();
        Assert.Contains("Day1: Numbers" + (digit - 1), show);
        Assert.Contains("ComeBackTomorrow:", show);
        Assert.Contains("ScratchImage (disabled)", show);

        // Scratching again on the same day does not move to the next day.
        Play.Do("click ScratchAll", "wait 1");
        Assert.Equal(1, (int)Play.Db($"Users/{Play.Uid}/LuckyScratch/Day"));

        string uid = Play.Uid;
        // Days 1 to 3 are stored as done with digits 2 and 3 added, and dated yesterday, so day 4
        // is open after the restart.
        Play.Set($"Users/{uid}/LuckyScratch/Day", 3);
        Play.Set($"Users/{uid}/LuckyScratch/Digits/1", 2);
        Play.Set($"Users/{uid}/LuckyScratch/Digits/2", 3);
        Play.Set($"Users/{uid}/LuckyScratch/LastScratchDate", DateTime.Now.AddDays(-1).ToString());
        Play.Restart();
        Play.Do("wait 5", "click ScratchImage");
        Scratch(4);
        int fourth = (int)Play.Db($"Users/{uid}/LuckyScratch/Digits/3");
        // The card of four scratched days opens again the next day, before the reward is taken.
        int errors = Debug.Exceptions.Count;
        Play.Set($"Users/{uid}/LuckyScratch/LastScratchDate", DateTime.Now.AddDays(-1).ToString());
        Play.Restart();
        Play.Do("wait 5", "click ScratchImage", "wait 1");
        // Opening the finished card on a later day, before the reward is taken, must raise no
        // exception.
        Assert.Equal(errors, Debug.Exceptions.Count);
        Play.Do("click GetReward", "wait 2");
        // The four digits read as one number, last digit first. With a first digit of 7 and a
        // fourth of 5, that is 5000 + 300 + 20 + 7 = 5327, so coins become 7327.
        Assert.Equal(2000 + fourth * 1000 + 3 * 100 + 2 * 10 + digit, Coins);
        Assert.Equal(0, (int)Play.Db($"Users/{uid}/LuckyScratch/Day"));
        // Taking the reward resets the card to day 0 and sets the first slot to 10.
        Assert.Equal(10, (int)Play.Db($"Users/{uid}/LuckyScratch/Digits/0"));
    }

    [Fact]
    public void ShopAnswersUnpaidUnlessATestPays()
    {
        Lobby();
        Play.Do("click OpenInAppPurchase");
        string show = Play.Show();
        Assert.Contains("Price1: $0.99", show);
        Assert.Contains("Price7: $6.99", show);
        // An unpaid purchase adds no coins and writes no IAP record.
        Play.Do("click purchase1", "wait 1");
        Assert.Equal(2000, Coins);
        Assert.Null(Play.Db($"Users/{Play.Uid}/IAP/5000 Gold"));

        // Only the purchase that follows is paid. A second purchase of the one-time pack then adds
        // nothing.
        UnityPurchasing.PayNextPurchaseForTest();
        Play.Do("click purchase7", "wait 2");
        // 17000 is the 2000 start plus 15000 from the pack.
        Assert.Equal(17000, Coins);
        Assert.Equal("WelcomePack", (string)Play.Db($"Users/{Play.Uid}/IAP/WelcomePack"));
        Play.Do("click purchase7", "wait 2");
        Assert.Equal(17000, Coins);

        // After a restart the bought pack shows as already purchased and its button is disabled,
        // both in the shop and on the lobby board.
        Play.Restart();
        Play.Do("wait 5", "click OpenInAppPurchase");
        show = Play.Show();
        Assert.Contains("Item7: " + "AlreadyPurch".GetLangValue(), show);
        Assert.Contains("purchase7 (disabled)", show);
        Assert.Contains("BoardRange: " + "AlreadyPurch".GetLangValue(), show);
    }

    [Fact]
    public void RewardedAdGrantsTheSpinReward()
    {
        Lobby();
        string lastSpin = (string)Play.Db($"Users/{Play.Uid}/Spin/LastSpinDate");
        Play.Do("click SpinWheel", "click WatchAd", "wait 5");
        Assert.Contains("ad rewardedVideo shown", Host.Output);
        Assert.True(Gains > 0);
        // The reward from the ad leaves the spin date as it was, so the ad does not start the spin
        // lock.
        Assert.Equal(lastSpin, (string)Play.Db($"Users/{Play.Uid}/Spin/LastSpinDate"));
    }
}
