/*
 * Fetches the per-channel ad configuration from a web endpoint once, keeps it in static state, and
 * shows, hides or follows ads for named ad points. Awake registers the singleton and the ad
 * camera, and Start launches the request coroutine, which fills adPointsInfo and sets bAdvOpen and
 * isAdInfoLoaded. ShowAd, HideAd and SkipOther each check CheckAdPointOpen first. They then either
 * drive the in-game FakeAdvController image ad or call methods on the Android activity through
 * JNI. The loaded data and flags are static, so they outlive this component, and FakeAdvController
 * reaches the manager through Instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class AdManagerNew : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one FakeAdvController talks to.
    /// </summary>
    [HideInInspector]
    public static AdManagerNew Instance;
    /// <summary>
    /// Base endpoint; InitAdvPointsInfo appends the args query to it.
    /// </summary>
    public static string url = "http://ads.example/channelall/channel.php";
    private static string appId = "YOUR_APP_ID";
    /// <summary>
    /// Becomes true only after every ad point in the response has parsed. Being static, it stops a
    /// later Start from requesting again.
    /// </summary>
    public static bool isAdInfoLoaded = false;
    /// <summary>
    /// Global switch taken from the response's "switch" field; this class only ever sets it to
    /// true.
    /// </summary>
    public static bool bAdvOpen = false;
    //广告点数据结构
    public class AdPointInfo
    {
        /// <summary>
        /// Per-point switch, true only when the JSON value is "1".
        /// </summary>
        public bool switchType = false;
        /// <summary>
        /// Values above 100 select the in-game image ad; smaller values are passed to the native
        /// showAd/hideAd calls.
        /// </summary>
        public int sdkIndex = 1;
        //广告url地址
        public string resUrl = string.Empty;
        //跳转url地址
        public string jumpUrl = string.Empty;
        //跳转微信游戏id
        public string appId = string.Empty;
        /// <summary>
        /// Passed with appId to the native skipWx call when jumpUrl is empty.
        /// </summary>
        public string miniId = string.Empty;
        public string miniUrl = string.Empty;
    }
    /// <summary>
    /// Keyed by each point's JSON "id", which must equal the int value of the matching AdPoint,
    /// because lookups cast the enum to int.
    /// </summary>
    public static Dictionary<int, AdPointInfo> adPointsInfo = new Dictionary<int, AdPointInfo>();
    

    void Awake()
    {
      
        //设置全局的AdMgr为当前的AdMgr
        Instance = this;
        // Found by child path in Awake, so Update can set its culling mask from the first frame.
        cameraAdv = transform.FindChild("GameAdvUI/CameraAdv").gameObject.GetComponent<Camera>();
        // Keeps the manager and its ad UI alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        //初始化广告开关参数
        if (!isAdInfoLoaded)
        {
            Debug.Log("初始化广告开关参数");
            // Runs the request asynchronously; until it finishes, every ad point reports closed.
            StartCoroutine(InitAdvPointsInfo());
        }
        // fakeAdvGUI is looked up and hidden only when no image ad is currently marked as showing.
        if (!isShowFakeAd)
        {
            fakeAdvGUI = transform.FindChild("GameAdvUI/CameraAdv/FakeAdv").gameObject;
            fakeAdvGUI.SetActive(false);
        }
       

    }
    public static Camera cameraAdv;
    public static GameObject fakeAdvGUI;
    // Update is called once per frame
    void Update()
    {

        //设置广告相机 渲染内容
        if (cameraAdv)
        {
            // Restricts the ad camera to the AdvGUI layer on every frame; if AdvGUI were layer 8,
            // the mask would be 1 << 8 = 256.
            cameraAdv.cullingMask = 1 << LayerMask.NameToLayer("AdvGUI");
        }
    }

   
    //切换场景
    public static bool isFirstEnterMainMenu = true;
    public static bool isBackMainMenu = false;
    /// <summary>
    /// Set true by ShowAd and false by HideAd on the image-ad path.
    /// </summary>
    public static bool isShowFakeAd = false;




    #region 请求广告 
    IEnumerator InitAdvPointsInfo()
    {
        // Builds url?args={"appid":"<appId>","channel":"<channel>"} with the JSON inlined into the
        // query string.
        string tempUrl = url + "?args={\"appid\":\"" + appId + "\",\"channel\":\"" + GetChannelID() + "\"}";
        WWW www = new WWW(tempUrl);
        yield return www;

        // On error the result is only logged; isAdInfoLoaded stays false, so CheckAdPointOpen
        // closes every point.
        if (www.error != null)
        {

            Debug.Log(www.error);

        }
        else
        {
            string jsonStr = System.Text.Encoding.UTF8.GetString(www.bytes, 3, www.bytes.Length - 3);

            string filter = jsonStr.Substring(0, 3);

            if (filter != "{\"i")
            {
                jsonStr = www.text;
            }
          
            Debug.Log(jsonStr);
            JsonData allAdvInfo = JsonMapper.ToObject(jsonStr);
            // Every field is read with a string cast, so the server must send values such as id,
            // switch and sdkindex as JSON strings.
            string switchType = (string)allAdvInfo["switch"];
            if (switchType == "1")
            {
                bAdvOpen = true;
            }
            // "arr" holds one object per named ad point, and each is parsed the same way below.
            // For example, id "7" with switch "1" becomes key 7 with switchType true.
            JsonData advPointsData = allAdvInfo["arr"];
            //主菜单横幅广告
            JsonData data = advPointsData["bannermainmenu"];
            int Id = int.Parse((string)data["id"]);
            AdPointInfo info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            // Dictionary.Add throws on a repeated id. That includes a second load into the already
            // filled static dictionary, which would stop parsing before isAdInfoLoaded is set.
            adPointsInfo.Add(Id, info);

            //主菜单间隔广告
            data = advPointsData["intervalmainmenushow"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);

            //领取每日登录奖励间隔广告
            data = advPointsData["intervaldailyloginrewardget"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);

            //点击抽奖按钮间隔广告
            data = advPointsData["intervallotterybtnclick"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);

            //进入选择关卡界面间隔广告
            data = advPointsData["intervalselectlevelshow"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);

            //分数显示广告
            data = advPointsData["intervalscoreshow"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);


            //暂停游戏间隔广告
            data = advPointsData["intervalpausegamebtnclick"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);

            //进入选择英雄界面间隔广告
            data = advPointsData["intervalselectheroshow"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);

            //点击技能升级按钮
            data = advPointsData["intervalskillupgradebtnclick"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);

            //点击购买装备按钮
            data = advPointsData["intervalbuyequipbtnclick"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);

            //点击装备升级按钮
            data = advPointsData["intervalequipupgradebtnclick"];
            Id = int.Parse((string)data["id"]);
            info = new AdPointInfo();
            info.switchType = ((string)data["switch"] == "1") ? true : false;
            info.sdkIndex = int.Parse((string)data["sdkindex"]);
            info.resUrl = (string)data["resurl"];
            info.jumpUrl = (string)data["jumpurl"];
            info.appId = (string)data["appid"];
            info.miniId = (string)data["miniid"];
            info.miniUrl = (string)data["miniurl"];
            adPointsInfo.Add(Id, info);

            // Reached only if all ten points parsed; an exception in any earlier step leaves the
            // flag false.
            isAdInfoLoaded = true;

        }
    }
    #endregion
    #region 获取渠道信息
    //获取渠道信息
    public string GetChannelID()
    {
        // Asks the current Android activity for its channel through JNI; the using blocks release
        // the Java references.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<string>("getChannelID");
            }
        }

    }
    #endregion
    #region 展示插屏广告
    //进入选择英雄界面
    public void ShowAd_SelectHero()
    {
        // Each ShowAd_ wrapper maps one screen or button to its interval ad point and ignores the
        // returned bool.
        ShowAd(AdPoint.IntervalSelectHeroShow, AdType.Interval);
    }

    //进入选择关卡界面
    public void ShowAd_SelectLevel()
    {

        ShowAd(AdPoint.IntervalSelectLevelShow, AdType.Interval);
    }
    //战斗分数显示
    public void ShowAd_Score()
    {

        ShowAd(AdPoint.IntervalScoreShow, AdType.Interval);
    }
    //暂停游戏 回到主界面
    public void ShowAd_PauseGame()
    {

        ShowAd(AdPoint.IntervalPauseGameBtnClick, AdType.Interval);
    }
    //技能升级
    public void ShowAd_UpgradeSkill()
    {

        ShowAd(AdPoint.IntervalSkillUpgradeBtnClick, AdType.Interval);
    }
    //购买装备
    public void ShowAd_BuyEquip()
    {

        ShowAd(AdPoint.IntervalBuyEquipBtnClick, AdType.Interval);
    }
    //装备升级
    public void ShowAd_UpgradeEquip()
    {

        ShowAd(AdPoint.IntervalEquipUpgradeBtnClick, AdType.Interval);
    }
    //传入1插屏广告点 2 插屏广告类型 3广告回调 
    public bool ShowAd(AdPoint adId, AdType adType, AdCallback callback = null)
    {
        Debug.Log("展示广告：" + adId.ToString());
        // Nothing is shown unless the data is loaded, the global switch is on and the point's own
        // switch is on.
        if (CheckAdPointOpen(adId))
        {
            //取平台值
            int sdkIndex = GetAdPointInfo(adId).sdkIndex;
            //插屏广告
            if (sdkIndex > 100)
            {
                // With sdkIndex 101 the in-game image ad is shown; with sdkIndex 3 the native
                // showAd receives (int)adType and 3. fakeAdvGUI must already have been found in
                // Start.
                isShowFakeAd = true;
                fakeAdvGUI.SetActive(true);
                // InitShow downloads the point's resUrl image and closes itself if that fails.
                fakeAdvGUI.GetComponent<FakeAdvController>().InitShow(adId);
            }
            else
            {
                int type = (int)adType;
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("showAd", type, sdkIndex);
                    }
                }
            }
            // True means only that the point was open and a show was dispatched.
            return true;
        }
        Debug.Log("广告点关闭或广告数据获取失败");
        return false;
    }

    //传入1插屏广告点 2 插屏广告类型 广告关闭
    public void HideAd(AdPoint adId, AdType adType)
    {
        // Mirrors ShowAd's branching on the same sdkIndex; for a closed point nothing is hidden.
        if (CheckAdPointOpen(adId))
        {
            //取平台值
            int sdkIndex = GetAdPointInfo(adId).sdkIndex;
            //插屏广告
            if (sdkIndex > 100)
            {
                isShowFakeAd = false;
                fakeAdvGUI.SetActive(false);
            }
            else
            {
                int type = (int)adType;
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("hideAd", type, sdkIndex);
                    }
                }
            }
        }

    }

    #endregion
    #region 广告数据相关处理
    //获取某个广告点参数
    public AdPointInfo GetAdPointInfo(AdPoint adId)
    {
        // Logs and returns null when the point was never loaded.
        if (adPointsInfo.ContainsKey((int)adId))
        {
            return adPointsInfo[(int)adId];
        }
        Debug.Log("该广告点数据不存在");
        return null;
    }

    //查看该点是否开启
    public bool CheckAdPointOpen(AdPoint adId)
    {
        // The three checks run in order: loaded, global switch, then the point's switch.
        bool result = true;
        //确保广告数据已加载
        if(!isAdInfoLoaded)
        {
            result = false;
            return result;
        }
        //总开关关闭
        if(!bAdvOpen)
        {
            result = false;
            return result;
        }
        // A point with no entry is not rejected here, so only an explicit "0"-style switch closes
        // a loaded point.
        if (GetAdPointInfo(adId) != null && !GetAdPointInfo(adId).switchType)
        {
            result = false;
        }
        return result;
    }
    //固定广告跳转其他应用
    public void SkipOther(AdPoint adId)
    {
        if (CheckAdPointOpen(adId))
        {
            Debug.Log("点击了固定广告按钮：" + adId.ToString());
            // This local url hides the static request url field.
            string url = GetAdPointInfo(adId).jumpUrl;
            //判断jumpurl是否为空 为空进入微信游戏
            if (!url.Equals(string.Empty))
            {
                // A non-empty jumpUrl takes priority and opens it in the system browser or
                // handler.
                SkipUrl(url);
            }
            else
            {
                // With no jumpUrl, the point's appId, miniId and miniUrl go to the native skipWx
                // call instead.
                string appId = GetAdPointInfo(adId).appId;
                string miniId = GetAdPointInfo(adId).miniId;
                string miniUrl = GetAdPointInfo(adId).miniUrl;
                SkipWxGame(appId, miniId, miniUrl);
            }
        }
    }

    //通过jumpurl跳转应用
    public void SkipUrl(string url)
    {
        Application.OpenURL(url);
    }
    //通过appId跳转微信游戏
    public void SkipWxGame(string appId, string miniId, string miniUrl)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Hands the three strings to the activity's skipWx method through JNI.
                jo.Call("skipWx", appId, miniId, miniUrl);
            }
        }
    }

#endregion
}
