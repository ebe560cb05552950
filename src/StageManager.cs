/*
 * Handles the hero chip and super hero chip purchase windows and the fantasy coin prompt. Opening
 * a chip window pauses play by setting Time.timeScale to 0. CancelButtonDown sets it back to 1 and
 * hides both chip windows. Each purchase needs at least 50 FantasyCoins in PlayerPrefs; if there
 * are enough, the request is sent by SendMessage to the "UI Root" object, and otherwise the coin
 * prompt opens.
 */
using UnityEngine;

public class StageManager : MonoBehaviour
{
    public static StageManager Instance;

    public GameObject HeroChipPurchaseWindow;
    public GameObject SuperHeroChipPurchaseWindow;
    public GameObject FantasyCoinsWindow;

    void Awake()
    {
        Instance = this;
    }
    
    public void CancelButtonDown()
    {
        Time.timeScale = 1f;
        HeroChipPurchaseWindow.SetActive(false);
        SuperHeroChipPurchaseWindow.SetActive(false);
    }

    public void OpenHeroChipPurchaseWindow()
    {
        Time.timeScale = 0f;
        HeroChipPurchaseWindow.SetActive(true);
    }

    public void OpenSuperHeroChipPurchaseWindow()
    {
        Time.timeScale = 0f;
        SuperHeroChipPurchaseWindow.SetActive(true);
    }

    public void GetHeroPurchase()
    {
        // This only reads the coin count and does not subtract anything itself.
        if (PlayerPrefs.GetInt("FantasyCoins") >= 50)
        {
            MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(LobbyMenuManager.Instance.unlockSound);
            GameObject.Find("UI Root").SendMessage("OnCMBDirectPayToGo", "MagicHero");
        }
        else
        {
            FantasyCoinsWindow.SetActive(true);
        }

    }
    public void GetSuperHeroPurchase()
    {
        if (PlayerPrefs.GetInt("FantasyCoins") >= 50)
        {
            MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(LobbyMenuManager.Instance.unlockSound);
            GameObject.Find("UI Root").SendMessage("OnCMBDirectPayToGo", "MagicSuperHero");
        }
        else
        {
            FantasyCoinsWindow.SetActive(true);
        }
    }

    public void buyFantastCoin()
    {
        MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(LuckySpinManager.Instance.rewardSound);
        FantasyCoinsWindow.SetActive(false);
        // The prompt is hidden before the purchase request is sent with the string "4".
        GameObject.Find("UI Root").SendMessage("callLobbyIapToBuy", "4");

    }

    public void closeBuyFantastCoinWindow()
    {
        MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(MainLobbyUIController.Instance.ClickSound);
        FantasyCoinsWindow.SetActive(false);
    }
    
}
