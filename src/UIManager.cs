/*
 * Passes UI actions on to LobbyMenuManager and RareBoxPanel, and shows drop text labels. Awake
 * sets the static Instance and turns DCamera on.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

	public static UIManager Instance;

    public GameObject DCamera;

    public GameObject FirstPanel;
    
    public LayerMask targetMask;
    
    public int Gold;

    void Awake()
    {
        Instance = this;
        DCamera.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each call loads the DropLabel prefab from Resources and creates a new label. Nothing here
    /// removes earlier labels.
    /// </summary>
    public void SetDropText(string Text)
	{
        DCamera.SetActive(true);
        GameObject LabelPrefab = Resources.Load("Prefabs/DropLabel") as GameObject;
        GameObject Label = Instantiate(LabelPrefab) as GameObject;
        // The label is instantiated without a parent, so its local position is the world origin.
        Label.transform.localPosition = new Vector3(0, 0, 0);
        Label.GetComponent<UILabel>().text = Text;
    }

    public void CloseFirstPanel()
    {
        MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(MainLobbyUIController.Instance.ClickSound);
        FirstPanel.SetActive(false);
    }

    public void OpenRareWindow()
    {
        RareBoxPanel.Instance.Window.SetActive(true);
        // Pausing here is one way only; nothing in this class sets timeScale back.
        Time.timeScale = 0;
    }

    public void SetFantastCoins()
    {        
		LobbyMenuManager.Instance.SetFantasyCoins();
    }

    public void SetStageFantastCoins()
    {
        // The inverted mask makes the main camera draw every layer except those in targetMask.
        // Example: if targetMask holds only layer 5, every layer but 5 is drawn.
        // CloseStageFantasyCoins does not restore the mask.
        Camera.main.cullingMask = ~targetMask;
        LobbyMenuManager.Instance.SetStageFantasyCoins();
    }

    public void CloseStageFantasyCoins()
    {
        LobbyMenuManager.Instance.CloseStageFantasyCoins();
    }

    public void ShowAwakenButton(bool isOpen)
    {
        LobbyMenuManager.Instance.ShowAwakenButton(isOpen);
    }

    public void OpenHeroChipPurchaseWindow()
    {
        LobbyMenuManager.Instance.HeroChipPurchaseWindow.SetActive(true);
    }

    public void OpenSuperHeroChipPurchaseWindow()
    {
        LobbyMenuManager.Instance.SuperHeroChipPurchaseWindow.SetActive(true);
    }

    /// <summary>
    /// Only stores the value; nothing else in this class reads Gold.
    /// </summary>
    public void SetGold(int _Gold)
    {
        Gold = _Gold;
    }
}
