using UnityEngine;

/// <summary>
/// Main lobby UI: its click sound, its touch lock, the lobby panel, the selected hero's awaken level,
/// and the purchases that the lobby hands to the device's billing.
/// </summary>
public class MainLobbyUIController : MonoBehaviour
{
    public static MainLobbyUIController Instance;

    public AudioSource mainLobbySoundSource;
    public AudioClip ClickSound;
    public GameObject MainLobbyUI;
    public UILabel AwakenLevelLabel;
    public bool isLockMainLobbyTouch;

    void Awake()
    {
        Instance = this;
    }

    public void UnLockMainLobbyTouch()
    {
        isLockMainLobbyTouch = false;
    }

    public void Close()
    {
        mainLobbySoundSource.PlayOneShot(ClickSound);
    }

    public void SetManagerLobbyUI(bool isShow)
    {
        MainLobbyUI.SetActive(isShow);
    }

    //重新载入所选英雄 显示觉醒等级
    public void SelectRole()
    {
        int id = PlayerPrefs.GetInt("SelectHeroID");
        AwakenLevelLabel.text = PlayerPrefs.GetInt("awaken" + id).ToString();
    }

    public void OnCMBDirectPayToGo(string productKey)
    {
        Pay(productKey);
    }

    public void callLobbyIapToBuy(string product)
    {
        Pay(product);
    }

    //交给设备计费
    void Pay(string product)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("pay", product);
            }
        }
    }
}
