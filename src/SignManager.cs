/*
 * Runs a seven-day sign-in reward track kept in PlayerPrefs. Each day has a claimed flag under
 * "RewardSing0" to "RewardSing6", and the date of the last claim is stored under
 * "GetLastSignTime". Refresh runs on Start and again after each claim. It shows the claimed days,
 * picks the first unclaimed day as RewardIndex and enables the claim button only when that day may
 * be claimed. GetReward stores the date and the flag, grants that day's reward, refreshes and
 * requests an interstitial ad.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class SignManager : MonoBehaviour
{
    /// <summary>
    /// Index 0 to 6 of the day GetReward grants; only Refresh sets it, and only when a claim is
    /// allowed.
    /// </summary>
    public int RewardIndex;
    public bool isCanGet;
    public List<UISprite> SignTextureIcon;
    public GameObject Window;
    public static SignManager Instance;
    public UISprite getBtn;
    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        Refresh();
    }

    void Refresh()
    {
        if (PlayerPrefs.HasKey("GetLastSignTime"))
        {
            string lastTime = PlayerPrefs.GetString("GetLastSignTime");
            DateTime _lastTime = Convert.ToDateTime(lastTime, CultureInfo.InvariantCulture);
            if (DateTime.Now > _lastTime)
            {
                // Only the calendar dates are compared, so a claim on one day makes the button
                // available again from midnight onward.
                if (DateTime.Now.Date > _lastTime.Date)
                {
                    // The track restarts only after the seventh day is claimed; a skipped day does
                    // not reset it, and the next unclaimed day simply follows.
                    if (PlayerPrefs.GetInt("RewardSing6") == 1)
                    {
                        for (int i = 0; i < 7; ++i)
                        {
                            PlayerPrefs.SetInt("RewardSing" + i.ToString(), 0);
                        }
                    }
                }
            }
        }

        // The button starts disabled and grey, and only the loop below can enable it again.
        isCanGet = false;
        getBtn.GetComponent<UIButton>().enabled = isCanGet;
        getBtn.color = Color.grey;

        // Every icon is set back to Norm first, so Done or ING sprites from an earlier Refresh do
        // not remain.
        for (int i = 0; i < 7; ++i)
        {
            SignTextureIcon[i].spriteName = "Registration_" + (i + 1) + "Day_Norm";
        }
        // Example: days 0 to 2 are claimed and the last claim was yesterday, so RewardIndex
        // becomes 3 and the fourth icon shows ING. If the last claim was today, that icon stays
        // Norm and the button stays grey.
        for (int i = 0; i < 7; ++i)
        {
            if (PlayerPrefs.GetInt("RewardSing" + i) == 1)
            {
                SignTextureIcon[i].spriteName = "Registration_" + (i + 1) + "Day_Done";
            }
            else
            {
                if (PlayerPrefs.HasKey("GetLastSignTime"))
                {
                    string lastTime = PlayerPrefs.GetString("GetLastSignTime");
                    DateTime _lastTime = Convert.ToDateTime(lastTime, CultureInfo.InvariantCulture);
                    if (DateTime.Now > _lastTime)
                    {
                        if (DateTime.Now.Date > _lastTime.Date)
                        {
                            RewardIndex = i;
                            isCanGet = true;
                            getBtn.GetComponent<UIButton>().enabled = isCanGet;
                            getBtn.color = Color.white;
                            SignTextureIcon[i].spriteName = "Registration_" + (i + 1) + "Day_ING";

                        }
                    }
                }
                else
                {
                    // With no stored claim date, nothing has been claimed yet, so the first
                    // unclaimed day can be taken at once.
                    RewardIndex = i;
                    isCanGet = true;
                    getBtn.GetComponent<UIButton>().enabled = isCanGet;
                    getBtn.color = Color.white;
                    SignTextureIcon[i].spriteName = "Registration_" + (i + 1) + "Day_ING";
                }

                // The loop stops at the first unclaimed day whether or not it can be claimed, so
                // later days always keep the Norm sprite.
                break;
            }
        }
    }

    public void GetReward()
    {
        // Refresh clears isCanGet after a claim, so further clicks on the same day do nothing.
        if (isCanGet)
        {
            MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(LuckySpinManager.Instance.rewardSound);

            // Only the date is kept, at midnight. Refresh's date comparison is what blocks a
            // second claim on the same day.
            DateTime byday = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            // It is written in the invariant culture's format and read back the same way by
            // Convert.ToDateTime in Refresh, so a change of the device's language or region keeps it.
            PlayerPrefs.SetString("GetLastSignTime", byday.ToString(CultureInfo.InvariantCulture));
            // The flag is written before Refresh runs, so the refresh shows this day as Done and
            // moves on to the next one.
            PlayerPrefs.SetInt("RewardSing" + RewardIndex, 1);
            switch (RewardIndex)
            {
                case 0:
                    PlayerPrefs.SetInt("SuperHeroChip", PlayerPrefs.GetInt("SuperHeroChip") + 2);
                    break;
                case 1:
                    // Days 1 and 3 grant their reward by sending a message to the object named "UI
                    // Root" instead of writing PlayerPrefs, so such an object with a matching
                    // method must exist.
                    GameObject.Find("UI Root").gameObject.SendMessage("Set_Kill", 1888);
                    break;
                case 2:
                    PlayerPrefs.SetInt("HeroChip", PlayerPrefs.GetInt("HeroChip") + 2);
                    break;
                case 3:
                    GameObject.Find("UI Root").gameObject.SendMessage("Set_Gold", 2000);
                    break;
                case 4:
                    PlayerPrefs.SetInt("FantasyCoins", PlayerPrefs.GetInt("FantasyCoins") + 10);
                    break;
                case 5:
                    PlayerPrefs.SetInt("HeroChip", PlayerPrefs.GetInt("HeroChip") + 3);
                    break;
                case 6:
                    PlayerPrefs.SetInt("SuperHeroChip", PlayerPrefs.GetInt("SuperHeroChip") + 3);
                    break;
            }
            Refresh();
            // The ad is requested after the reward has been granted and saved, and it passes no
            // callback.
            AdManagerNew.Instance.ShowAd(AdPoint.IntervalDailyLoginRewardGet, AdType.Interval, null);
        }

    }

    public void CloseWindow()
    {
        MainLobbyUIController.Instance.UnLockMainLobbyTouch();
        MainLobbyUIController.Instance.Close();
        Window.SetActive(false);
    }


}
