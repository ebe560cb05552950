/*
 * Shows a downloaded image ad for one ad point and closes it through AdManagerNew. InitShow resets
 * the state and starts the download. Success fills the sprite and reveals the close button;
 * failure, or five seconds without an image, calls CloseAdv. Closing and clicking both go through
 * HideAd, and a click then follows the point's jump target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FakeAdvController : MonoBehaviour {
    //当前第几个弹窗
    public AdPoint adId;
    public SpriteRenderer advSprite;
    public GameObject closeSpriteObj;
    private float timeOut = 0.0f;
    private bool hasPicLoaded = false;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The five-second timeout runs only while no image has loaded.
        if(!hasPicLoaded)
        {
            timeOut += Time.deltaTime;
            if(timeOut > 5.0f)
            {
                CloseAdv();
            }
        }
	}

    public void InitShow(AdPoint adId)
    {
        timeOut = 0.0f;
        hasPicLoaded = false;
        this.adId = adId;
        advSprite.sprite = null; 
        if(AdManagerNew.Instance.GetAdPointInfo(adId) != null)
        {
            string url = AdManagerNew.Instance.GetAdPointInfo(adId).resUrl;
            StartCoroutine(DownloadImage(url));
            // The close button stays hidden until the image arrives.
            closeSpriteObj.SetActive(false);
        }
    }

    IEnumerator DownloadImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {

            Debug.Log(www.error);
            CloseAdv();

        }
        else
        {
            Texture2D tex2d = www.texture;
            // Uses the full texture, pivoted at its center.
            Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
            advSprite.sprite = sprite;
            closeSpriteObj.SetActive(true);
            hasPicLoaded = true;
        }
        www.Dispose();
    }

    public void CloseAdv()
    {
        Debug.Log("关闭广告界面");
        AdManagerNew.Instance.HideAd(adId, AdType.Interval);
    }

    public void AdvClick()
    {
        Debug.Log("广告点击了");
        // Hides the ad first, then jumps by the point's jumpUrl or its mini-game data.
        AdManagerNew.Instance.HideAd(adId, AdType.Interval);
        AdManagerNew.Instance.SkipOther(adId);
    }
}
