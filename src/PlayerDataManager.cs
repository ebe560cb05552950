using UnityEngine;

/// <summary>
/// Receives "Set_Gold" and "Set_Kill" and adds the amount to the PlayerPrefs "Gold" or "Kill" total.
/// </summary>
public class PlayerDataManager : MonoBehaviour
{
    public void Set_Gold(int gold)
    {
        PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + gold);
        UIManager.Instance.SetGold(PlayerPrefs.GetInt("Gold"));
    }

    public void Set_Kill(int kill)
    {
        PlayerPrefs.SetInt("Kill", PlayerPrefs.GetInt("Kill") + kill);
    }
}
