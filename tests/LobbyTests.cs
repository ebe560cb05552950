/*
 * Exercises the lobby: the seven-day sign-in reward, coin labels, awakening with shards, panels
 * and billing requests. Tests write PlayerPrefs directly, then send "Refresh" or another message
 * to "UI Root" so the managers read the state again. They then check sprite names, label text,
 * PlayerPrefs values and log lines. A leading Run(0.05f) gives the scene one frame before messages
 * are sent.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class LobbyTests : SceneTest
{
    /// <summary>
    /// Days are 1-based: day 1 reads SignTextureIcon[0].
    /// </summary>
    static string Icon(int day)
    {
        return SignManager.Instance.SignTextureIcon[day - 1].spriteName;
    }

    /// <summary>
    /// Marks days 1 through days as claimed, with keys RewardSing0 to RewardSing(days-1), and
    /// records yesterday as the last claim. For days = 3, keys 0–2 are set, and day 4 should be
    /// claimable after the refresh.
    /// </summary>
    static void SignedYesterday(int days)
    {
        for (int i = 0; i < days; i++) PlayerPrefs.SetInt("RewardSing" + i, 1);
        // The invariant culture keeps the stored date readable whatever the device culture is.
        PlayerPrefs.SetString("GetLastSignTime", DateTime.Today.AddDays(-1).ToString(CultureInfo.InvariantCulture));
        Send("UI Root", "Refresh");
    }

    [Fact]
    public void DayOneRewardMarksTheDayAndShowsTheAd()
    {
        // The claim shows an ad, so the ad configuration has to be loaded first.
        RunUntil(() => AdManagerNew.isAdInfoLoaded);
        Assert.Equal("Registration_1Day_ING", Icon(1));
        // The day 1 claim adds 2 SuperHeroChip, marks day 1 Done and day 2 Norm, and disables and
        // greys the button.
        Send("UI Root", "GetReward");
        Assert.Equal(2, PlayerPrefs.GetInt("SuperHeroChip"));
        Assert.Equal("Registration_1Day_Done", Icon(1));
        Assert.Equal("Registration_2Day_Norm", Icon(2));
        Assert.False(SignManager.Instance.getBtn.GetComponent<UIButton>().enabled);
        Assert.Equal(Color.grey, SignManager.Instance.getBtn.color);
        Assert.True(AdManagerNew.fakeAdvGUI.activeSelf);
        // A second claim on the same date grants nothing more.
        Send("UI Root", "GetReward");
        Assert.Equal(2, PlayerPrefs.GetInt("SuperHeroChip"));
        Send("UI Root", "CloseWindow");
        Assert.Null(GameObject.Find("SignWindow"));
    }

    [Fact]
    public void EachLaterDayOpensTheNextRewardOnANewDate()
    {
        Run(0.05f);
        // Day 1 is only marked, never claimed, so the totals below add up the rewards of days 2 to
        // 7 alone.
        for (int day = 2; day <= 7; day++)
        {
            SignedYesterday(day - 1);
            Assert.Equal("Registration_" + day + "Day_ING", Icon(day));
            Send("UI Root", "GetReward");
        }
        Assert.Equal(1888, PlayerPrefs.GetInt("Kill"));
        Assert.Equal(5, PlayerPrefs.GetInt("HeroChip"));
        Assert.Equal(2000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(10, PlayerPrefs.GetInt("FantasyCoins"));
        Assert.Equal(3, PlayerPrefs.GetInt("SuperHeroChip"));
    }

    [Fact]
    public void AFullWeekStartsAgainOnlyOnALaterDate()
    {
        Run(0.05f);
        // Claiming all seven days today leaves nothing to claim until a later date.
        for (int i = 0; i < 7; i++) PlayerPrefs.SetInt("RewardSing" + i, 1);
        PlayerPrefs.SetString("GetLastSignTime", DateTime.Today.ToString(CultureInfo.InvariantCulture));
        Send("UI Root", "Refresh");
        Assert.Equal("Registration_7Day_Done", Icon(7));
        Assert.False(SignManager.Instance.isCanGet);
        // With the same week dated yesterday, the cycle restarts: day 1 becomes ING and day 7
        // returns to Norm.
        SignedYesterday(7);
        Assert.Equal("Registration_1Day_ING", Icon(1));
        Assert.Equal("Registration_7Day_Norm", Icon(7));
        Assert.True(SignManager.Instance.isCanGet);
    }

    [Fact]
    public void AClaimStaysReadableAfterTheDeviceLanguageChanges()
    {
        Run(0.05f);
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // The claim time is written under one culture and read under another. No exception may
            // reach the log, and the claim must still count.
            CultureInfo.CurrentCulture = new CultureInfo("zh-TW");
            Send("UI Root", "GetReward");
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Send("UI Root", "Refresh");
        }
        finally
        {
            // Restored in finally so a failed send cannot leak the culture into later tests.
            CultureInfo.CurrentCulture = culture;
        }
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.Equal("Registration_1Day_Done", Icon(1));
        Assert.False(SignManager.Instance.isCanGet);
    }

    [Fact]
    public void CoinBalancesShowInTheirWindows()
    {
        Run(0.05f);
        PlayerPrefs.SetInt("FantasyCoins", 30);
        // Both labels show the PlayerPrefs balance as plain text.
        Send("UI Root", "SetFantastCoins");
        Assert.Equal("30", GameObject.Find("FantasyCoinsLabel").GetComponent<UILabel>().text);
        Send("UI Root", "SetStageFantastCoins");
        Assert.Equal("30", GameObject.Find("StageFantasyCoinsLabel").GetComponent<UILabel>().text);
        // Every layer except 8, the complement of the ad camera's mask.
        Assert.Equal(~(1 << 8), Camera.main.cullingMask);
        Send("UI Root", "CloseStageFantasyCoins");
        Assert.Null(GameObject.Find("StageFantasyWindow"));
    }

    [Fact]
    public void AwakeningSpendsTheShardsAndRaisesTheLevel()
    {
        Run(0.05f);
        // This hero, with 50 of each shard, needs 50 and shows the SuperHeroChip background. It
        // therefore spends super shards: 50 go to 0, HeroChip stays at 50, and awaken6040006
        // becomes 1.
        PlayerPrefs.SetInt("SelectHeroID", 6040006);
        PlayerPrefs.SetInt("HeroChip", 50);
        PlayerPrefs.SetInt("SuperHeroChip", 50);
        Send("UI Root", "ShowAwakenButton", true);
        Assert.Equal(50, LobbyMenuManager.Instance.ChipCount);
        Assert.Equal("SuperHeroChipBG", LobbyMenuManager.Instance.AwakenWindowBGTexture.mainTexture.name);
        Send("UI Root", "ShowAwakenWindow");
        // Opening the awaken window removes the main lobby UI.
        Assert.Null(GameObject.Find("MainLobbyUI"));
        Send("UI Root", "PurchaseButtonDown");
        Assert.Equal(0, PlayerPrefs.GetInt("SuperHeroChip"));
        Assert.Equal(50, PlayerPrefs.GetInt("HeroChip"));
        Assert.Equal(1, PlayerPrefs.GetInt("awaken6040006"));
        Assert.Equal("1", GameObject.Find("AwakenLevelLabel").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find("AwakeWindow"));
    }

    [Fact]
    public void ShortOfShardsOpensThePurchaseWindow()
    {
        Run(0.05f);
        // This hero needs 20 HeroChip. Holding 19 spends nothing and opens the purchase window
        // instead.
        PlayerPrefs.SetInt("SelectHeroID", 6030002);
        PlayerPrefs.SetInt("HeroChip", 19);
        UIManager.Instance.ShowAwakenButton(true);
        Assert.Equal(20, LobbyMenuManager.Instance.ChipCount);
        Assert.Equal("HeroChipBG", LobbyMenuManager.Instance.AwakenWindowBGTexture.mainTexture.name);
        Send("UI Root", "PurchaseButtonDown");
        Assert.Equal(19, PlayerPrefs.GetInt("HeroChip"));
        Assert.NotNull(GameObject.Find("HeroChipPurchaseWindow"));
        // The purchase buttons only log pay requests, and the shard count is unchanged.
        Send("UI Root", "GetHeroChop");
        Send("UI Root", "GetSuperHeroChop");
        Assert.Contains("Android pay(HeroChip25)", log.ToString());
        Assert.Contains("Android pay(SuperHeroChip25)", log.ToString());
        Assert.Equal(19, PlayerPrefs.GetInt("HeroChip"));
    }

    [Fact]
    public void ClosingTheAwakenWindowRestoresTheLobbyAfterADelay()
    {
        Run(0.05f);
        Send("UI Root", "ShowAwakenWindow");
        Send("UI Root", "CloseAwakenWindow");
        Assert.Null(GameObject.Find("AwakeWindow"));
        // The lobby is still absent 0.1 s after closing and back by 0.2 s.
        Run(0.1f);
        Assert.Null(GameObject.Find("MainLobbyUI"));
        Run(0.1f);
        Assert.NotNull(GameObject.Find("MainLobbyUI"));
    }

    [Fact]
    public void PanelsOpenCloseAndShowDrops()
    {
        Run(0.05f);
        Send("UI Root", "SetDropText", "获得金币100");
        Assert.Equal("获得金币100", GameObject.Find("DropLabel(Clone)").GetComponent<UILabel>().text);
        Send("UI Root", "CloseFirstPanel");
        Assert.Null(GameObject.Find("FirstPanel"));
        Send("UI Root", "OpenRareWindow");
        Assert.NotNull(GameObject.Find("RareBoxWindow"));
        // The rare box window pauses the game by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        Send("UI Root", "SetGold", 7);
        Assert.Equal(7, UIManager.Instance.Gold);
    }

    [Fact]
    public void GoldAndKillsAddUpOnEitherManager()
    {
        Run(0.05f);
        // Both managers add to the same "Gold" key: 100 + 50 = 150, and UIManager.Gold shows the
        // total.
        Send("UI Root", "Set_Gold", 100);
        Send("ManagerStage", "Set_Gold", 50);
        Send("ManagerStage", "Set_Kill", 10);
        Assert.Equal(150, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(150, UIManager.Instance.Gold);
        Assert.Equal(10, PlayerPrefs.GetInt("Kill"));
    }

    [Fact]
    public void PurchasesReachBillingAndGrantNothing()
    {
        Run(0.05f);
        Send("UI Root", "OnCMBDirectPayToGo", "MagicHero");
        Send("UI Root", "callLobbyIapToBuy", "4");
        Assert.Contains("Android pay(MagicHero)", log.ToString());
        Assert.Contains("Android pay(4)", log.ToString());
        // No "no receiver" line means every message found a method.
        Assert.DoesNotContain("no receiver", log.ToString());
        // Billing requests store nothing in PlayerPrefs.
        Assert.Empty(PlayerPrefs.all);
    }
}
