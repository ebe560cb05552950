/*
 * Drives the ad manager through the shared scene harness against a local server. Most tests first
 * wait for the channel configuration download, then trigger ad points by messages to "AdManager"
 * or by direct calls. They check three effects: the in-game fake window, the "Android ..." lines
 * written to the captured log, and the open switches. Downloads happen in real time, so waits poll
 * with RunUntil instead of a fixed number of frames.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class AdTests : SceneTest
{
    /// <summary>
    /// Both shortcuts read the statics on every access, so they see the scene that the harness
    /// constructor rebuilt for the current test.
    /// </summary>
    static AdManagerNew Ads { get { return AdManagerNew.Instance; } }
    static GameObject Window { get { return AdManagerNew.fakeAdvGUI; } }

    /// <summary>
    /// Fails the test if the configuration flag is still unset after RunUntil's 300 polls.
    /// </summary>
    static void Load()
    {
        RunUntil(() => AdManagerNew.isAdInfoLoaded);
    }

    [Fact]
    public void StartLoadsTheChannelConfiguration()
    {
        Load();
        Assert.Contains("Android getChannelID()", log.ToString());
        Assert.True(AdManagerNew.bAdvOpen);
        // The served configuration holds eleven ad points.
        Assert.Equal(11, AdManagerNew.adPointsInfo.Count);
        AdManagerNew.AdPointInfo daily = Ads.GetAdPointInfo(AdPoint.IntervalDailyLoginRewardGet);
        Assert.Equal(101, daily.sdkIndex);
        Assert.Equal("wxappid0001", daily.appId);
        Assert.EndsWith("blank.png", daily.resUrl);
    }

    [Fact]
    public void AnUnreachableServerIsLoggedAndAdsStayOff()
    {
        // Set before any frame has run, so the first download already uses this loopback port,
        // where no listener is expected.
        AdManagerNew.url = "http://127.0.0.1:1/channelall/channel.php";
        Engine.Frame(0.01f);
        // Waiting for the address to appear in the log proves the failed request was reported.
        RunUntil(() => log.ToString().Contains("127.0.0.1:1"));
        Assert.False(AdManagerNew.isAdInfoLoaded);
        Assert.False(Ads.ShowAd(AdPoint.IntervalScoreShow, AdType.Interval));
    }

    [Fact]
    public void APointIsOpenOnlyWhenLoadedAndBothSwitchesAreOn()
    {
        // Before loading, even a point that the configuration opens reports closed.
        Assert.False(Ads.CheckAdPointOpen(AdPoint.IntervalMainMenuShow));
        Load();
        Assert.True(Ads.CheckAdPointOpen(AdPoint.IntervalMainMenuShow));
        // BannerMainMenu stays closed after loading because its own switch is off, and clearing
        // bAdvOpen closes every point.
        Assert.False(Ads.CheckAdPointOpen(AdPoint.BannerMainMenu));
        AdManagerNew.bAdvOpen = false;
        Assert.False(Ads.CheckAdPointOpen(AdPoint.IntervalMainMenuShow));
        Assert.False(Ads.ShowAd(AdPoint.IntervalSelectHeroShow, AdType.Interval));
        Assert.False(Window.activeSelf);
    }

    [Fact]
    public void ShowAdOpensTheInGameWindowOrAsksTheActivity()
    {
        Load();
        // The select-hero point is answered by the in-game window, while ScoreShow is handed to
        // the activity and logged.
        Send("AdManager", "ShowAd_SelectHero");
        Assert.True(Window.activeSelf);
        Assert.True(Ads.ShowAd(AdPoint.IntervalScoreShow, AdType.Interval));
        Assert.Contains("Android showAd(1, 1)", log.ToString());
        Assert.False(Ads.ShowAd(AdPoint.BannerMainMenu, AdType.Banner));
    }

    [Fact]
    public void HideAdClosesTheWindowOrAsksTheActivity()
    {
        Load();
        Send("AdManager", "ShowAd_SelectHero");
        // Hiding mirrors showing: the window point deactivates the window, and the other point
        // logs hideAd.
        Ads.HideAd(AdPoint.IntervalSelectHeroShow, AdType.Interval);
        Assert.False(Window.activeSelf);
        Ads.HideAd(AdPoint.IntervalScoreShow, AdType.Interval);
        Assert.Contains("Android hideAd(1, 1)", log.ToString());
    }

    [Fact]
    public void TheWindowShowsThePictureThenTheCloseButton()
    {
        Load();
        Send("AdManager", "ShowAd_SelectLevel");
        GameObject close = Window.transform.FindChild("CloseButton").gameObject;
        // The close button stays hidden until the picture arrives. The served picture is 1 pixel
        // wide.
        Assert.False(close.activeSelf);
        RunUntil(() => close.activeSelf);
        Assert.Equal(1, Window.GetComponent<SpriteRenderer>().sprite.texture.width);
        Send("FakeAdv", "CloseAdv");
        Assert.False(Window.activeSelf);
    }

    [Fact]
    public void AClickJumpsToTheUrlOrElseToTheWeChatGame()
    {
        Load();
        Send("AdManager", "ShowAd_SelectLevel");
        // A click closes the window and opens the point's URL. DailyLoginRewardGet carries a
        // WeChat app id, so its click logs skipWx instead.
        Send("FakeAdv", "AdvClick");
        Assert.False(Window.activeSelf);
        Assert.Contains("OpenURL http://127.0.0.1:8093/game.html", log.ToString());
        Ads.ShowAd(AdPoint.IntervalDailyLoginRewardGet, AdType.Interval);
        Send("FakeAdv", "AdvClick");
        Assert.Contains("Android skipWx(wxappid0001, gh_mini0001, pages/index)", log.ToString());
    }

    [Fact]
    public void AFailedPictureClosesTheWindow()
    {
        Load();
        // A path the server does not have: the 404 is logged and the window closes by itself.
        Ads.GetAdPointInfo(AdPoint.IntervalSelectHeroShow).resUrl = AdServer.Url + "missing.png";
        Send("AdManager", "ShowAd_SelectHero");
        RunUntil(() => !Window.activeSelf);
        Assert.Contains("404", log.ToString());
    }

    [Fact]
    public void FiveSecondsWithoutAPictureCloseTheWindow()
    {
        Load();
        // Port 0 takes a free port. The listener accepts connections but never answers, so the
        // download stalls until the roughly five-second limit closes the window.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        Ads.GetAdPointInfo(AdPoint.IntervalSelectHeroShow).resUrl = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/x.png";
        Send("AdManager", "ShowAd_SelectHero");
        Run(4.9f);
        Assert.True(Window.activeSelf);
        Run(0.2f);
        Assert.False(Window.activeSelf);
        silent.Stop();
    }

    [Fact]
    public void TheAdCameraRendersOnlyTheAdLayer()
    {
        Engine.Frame(0.01f);
        // Only bit 8 is set, so the ad camera draws layer 8 alone.
        Assert.Equal(1 << 8, AdManagerNew.cameraAdv.cullingMask);
    }
}
