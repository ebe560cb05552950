/*
 * Checks the stage through messages to "ManagerStage" and drop triggers. It covers shard purchase
 * windows that pause time and the 50-coin check before billing. It also covers fixed and weighted
 * drops that write rewards to PlayerPrefs and remove themselves, and animated touch buttons. Drops
 * are hit by sending OnTriggerEnter by hand with the collider of a named object.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : SceneTest
{
    static void Enter(string drop, string collider = "Player")
    {
        // The collider comes from the named object, so passing another object tests the player
        // check. One frame then runs so removals and spawned labels show up before the checks.
        GameObject.Find(drop).SendMessage("OnTriggerEnter", GameObject.Find(collider).GetComponent<Collider>());
        Engine.Frame(0.01f);
    }

    [Fact]
    public void ShardWindowsPauseAndResume()
    {
        Run(0.05f);
        // Either window sets timeScale to 0. CancelButtonDown closes both windows and restores
        // timeScale to 1.
        Send("ManagerStage", "OpenHeroChipPurchaseWindow");
        Send("ManagerStage", "OpenSuperHeroChipPurchaseWindow");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("StageSuperHeroChipWindow"));
        Send("ManagerStage", "CancelButtonDown");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("StageHeroChipWindow"));
        Assert.Null(GameObject.Find("StageSuperHeroChipWindow"));
        // Direct UIManager calls open the lobby's own purchase windows instead of the stage ones.
        UIManager.Instance.OpenHeroChipPurchaseWindow();
        UIManager.Instance.OpenSuperHeroChipPurchaseWindow();
        Assert.NotNull(GameObject.Find("HeroChipPurchaseWindow"));
        Assert.NotNull(GameObject.Find("SuperHeroChipPurchaseWindow"));
    }

    [Fact]
    public void ShardPurchasesNeedFiftyCoins()
    {
        Run(0.05f);
        // At 49 coins no pay request is made, and the coin window opens instead.
        PlayerPrefs.SetInt("FantasyCoins", 49);
        Send("ManagerStage", "GetHeroPurchase");
        Assert.DoesNotContain("pay(", log.ToString());
        Assert.NotNull(GameObject.Find("StageCoinsWindow"));
        Send("ManagerStage", "closeBuyFantastCoinWindow");
        Assert.Null(GameObject.Find("StageCoinsWindow"));
        // At 50 coins, each purchase logs its pay request. The balance stays 50, so billing
        // deducts nothing here.
        PlayerPrefs.SetInt("FantasyCoins", 50);
        Send("ManagerStage", "GetHeroPurchase");
        Send("ManagerStage", "GetSuperHeroPurchase");
        Send("ManagerStage", "buyFantastCoin");
        Assert.Contains("Android pay(MagicHero)", log.ToString());
        Assert.Contains("Android pay(MagicSuperHero)", log.ToString());
        Assert.Contains("Android pay(4)", log.ToString());
        Assert.Equal(50, PlayerPrefs.GetInt("FantasyCoins"));
    }

    [Fact]
    public void FixedDropsGiveTheirRewardAndGoAway()
    {
        Run(0.05f);
        // The four fixed drops together give 100 gold, 5 coins and one of each shard. Each spawns
        // a DropLabel clone.
        foreach (string drop in new[] { "Drop1", "Drop10", "Drop50", "Drop100" }) Enter(drop);
        Assert.Equal(100, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(5, PlayerPrefs.GetInt("FantasyCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("HeroChip"));
        Assert.Equal(1, PlayerPrefs.GetInt("SuperHeroChip"));
        Assert.Null(GameObject.Find("Drop1"));
        Assert.Equal(4, Engine.objects.Count(o => o.name == "DropLabel(Clone)"));
        // The stage coin label shows the new balance of 5.
        Assert.Equal("5", GameObject.Find("StageFantasyCoinsLabel").GetComponent<UILabel>().text);
    }

    [Fact]
    public void OnlyThePlayerTakesADrop()
    {
        Run(0.05f);
        // A collider that is not the player's leaves the drop in place and grants nothing.
        new GameObject("Enemy").AddComponent<Collider>();
        Enter("Drop1", "Enemy");
        Assert.NotNull(GameObject.Find("Drop1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
    }

    // Two hundred rolls give every reward; coins stop once the player holds more than 20.
    [Fact]
    public void TheWeightedTableGivesEachRewardAndShiftsCoinsAway()
    {
        Run(0.05f);
        GameObject drop = GameObject.Find("Drop");
        // The template is disabled so that only the 200 copies take rewards.
        drop.SetActive(false);
        for (int i = 0; i < 200; i++)
        {
            GameObject copy = (GameObject)Object.Instantiate(drop);
            copy.SetActive(true);
            copy.SendMessage("OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());
        }
        Engine.Frame(0.01f);
        Assert.True(PlayerPrefs.GetInt("Gold") > 0);
        Assert.True(PlayerPrefs.GetInt("HeroChip") > 0);
        Assert.True(PlayerPrefs.GetInt("SuperHeroChip") > 0);
        Assert.True(PlayerPrefs.GetInt("Kill") > 0);
        // The exact 25 relies on coin rewards stopping once the balance passes 20.
        Assert.Equal(25, PlayerPrefs.GetInt("FantasyCoins"));
        // After the frame, no copy remains, since each removes itself when taken.
        Assert.Null(GameObject.Find("Drop(Clone)"));
    }

    [Fact]
    public void ButtonsAnimateAndAnswerTouches()
    {
        Run(1.0f);
        // Button2 shows frame 11 after the first second and 13 after the second.
        Assert.Equal(11, GameObject.Find("Button2").GetComponent<GUIQuadObj>().currentFrame);
        Run(1.0f);
        Assert.Equal(13, GameObject.Find("Button2").GetComponent<GUIQuadObj>().currentFrame);
        foreach (string button in new[] { "Button2", "Button4" })
        {
            // Each touch down and up is logged with the button's name.
            Send(button, "onGUIDown", new Touch());
            Send(button, "onGUIUp", new Touch());
            Assert.Contains(button + " Down", log.ToString());
            Assert.Contains(button + " Up", log.ToString());
        }
    }
}
