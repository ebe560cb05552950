/*
 * Drives the lobby windows for fantasy coin display and hero awakening. ShowAwakenButton reads the
 * selected hero id and sets isHeroChip, ChipCount and the awaken window texture.
 * PurchaseButtonDown later spends that many HeroChip or SuperHeroChip from PlayerPrefs and
 * increments an "awaken"+id counter, so ShowAwakenButton must run for the current hero first. When
 * shards are short, the matching purchase window opens, and its buttons forward a product name to
 * OnCMBDirectPayToGo. SelectRole, SetManagerLobbyUI and OnCMBDirectPayToGo are all reached by
 * SendMessage on this GameObject, which with default options requires a receiver there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LobbyMenuManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it is null before any instance wakes, and the last instance to wake wins.
	/// </summary>
	public static LobbyMenuManager Instance;

	public UILabel FantasyCoinsLabel;
	public UILabel StageFantasyCoinsLabel;
	public GameObject Window; 
	public GameObject AwakenButton;
	public GameObject AwakeWindow;
	public GameObject HeroChipPurchaseWindow;
	public GameObject SuperHeroChipPurchaseWindow;
	public GameObject StageFantasyWindow;
	public UITexture AwakenWindowBGTexture;
	public List<Texture> AwakenChipTextures;		
	public AudioClip unlockSound;	
	/// <summary>
	/// Shard cost for the selected hero. It stays 0 until ShowAwakenButton sees a listed id.
	/// </summary>
	public int ChipCount;
	/// <summary>
	/// Chooses between the HeroChip and SuperHeroChip keys and their purchase windows.
	/// </summary>
	public bool isHeroChip = true;

	void Awake()
	{
		Instance = this;
	}


	/// <summary>
	/// Reads the stored coin count only at call time, so call again after the count changes.
	/// </summary>
	public void SetFantasyCoins()
	{
		Window.SetActive(true);
		int FantasyCoins = PlayerPrefs.GetInt("FantasyCoins");
		FantasyCoinsLabel.text = FantasyCoins.ToString();
	}

	public void SetStageFantasyCoins()
	{
		StageFantasyWindow.SetActive(true);
		int FantasyCoins = PlayerPrefs.GetInt("FantasyCoins");
		StageFantasyCoinsLabel.text = FantasyCoins.ToString();
	}

	public void CloseStageFantasyCoins()
	{
		MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(MainLobbyUIController.Instance.ClickSound);
		StageFantasyWindow.SetActive(false);
	}

	/// <summary>
	/// Sets the shard type and cost for the selected hero. The two lists are 20 hero shards with
	/// texture 0 and 50 super hero shards with texture 1. An id not listed keeps the previous
	/// ChipCount, isHeroChip and texture.
	/// </summary>
	public void ShowAwakenButton(bool isOpen)
	{
		AwakenButton.gameObject.SetActive(isOpen);

		int id = PlayerPrefs.GetInt("SelectHeroID");

		switch(id)
		{
			case 6040002:
				isHeroChip = true;
				ChipCount = 20;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[0];
				break;
			case 6030002:
				isHeroChip = true;
				ChipCount = 20;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[0];
				break;
			case 6040003:
				isHeroChip = true;
				ChipCount = 20;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[0];
				break;
			case 6040004:
				isHeroChip = true;
				ChipCount = 20;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[0];
				break;
			case 6040005:
				isHeroChip = true;
				ChipCount = 20;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[0];
				break;
			case 6030004:
				isHeroChip = true;
				ChipCount = 20;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[0];
				break;
			case 6030003:
				isHeroChip = true;
				ChipCount = 20;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[0];
				break;
			case 6040006:
				isHeroChip = false;
				ChipCount = 50;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[1];
				break;
			case 6030005:
				isHeroChip = false;
				ChipCount = 50;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[1];
				break;
			case 6040007:
				isHeroChip = false;
				ChipCount = 50;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[1];
				break;
			case 6030006:
				isHeroChip = false;
				ChipCount = 50;
				AwakenWindowBGTexture.mainTexture = AwakenChipTextures[1];
				break;
		}
	}

	public void ShowAwakenWindow()
	{
		AwakeWindow.gameObject.SetActive(true);
		// Hides the lobby UI. It is restored by CloseAwakenWindow or by a successful purchase.
		gameObject.SendMessage("SetManagerLobbyUI",false);
	}

	public void CloseAwakenWindow()
	{
		MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(unlockSound);
		AwakeWindow.gameObject.SetActive(false);

		HeroChipPurchaseWindow.gameObject.SetActive(false);
		SuperHeroChipPurchaseWindow.gameObject.SetActive(false);

		// Restores the lobby UI after a short delay through the string-named coroutine.
		StartCoroutine("closeChipPanel");
	}

	public void PurchaseButtonDown()
	{
		if(isHeroChip)
		{
			// On success, the cost is deducted, the hero's awaken counter goes up, SelectRole
			// runs, and all windows close. For example, 23 HeroChip with ChipCount 20 leaves 3 and
			// raises "awaken6040002" from 0 to 1.
			if(PlayerPrefs.GetInt("HeroChip") >= ChipCount)
			{
				MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(unlockSound);
				PlayerPrefs.SetInt("HeroChip",PlayerPrefs.GetInt("HeroChip")-ChipCount);

				string keyName = "awaken"+PlayerPrefs.GetInt("SelectHeroID").ToString();
				PlayerPrefs.SetInt(keyName,PlayerPrefs.GetInt(keyName)+1);

				gameObject.SendMessage("SelectRole");
				HeroChipPurchaseWindow.gameObject.SetActive(false);
				SuperHeroChipPurchaseWindow.gameObject.SetActive(false);
				AwakeWindow.gameObject.SetActive(false);
				gameObject.SendMessage("SetManagerLobbyUI",true);
			}
			else
			{
				// When short, the awaken window is swapped for the purchase window, and the lobby
				// UI stays hidden.
				AwakeWindow.gameObject.SetActive(false);
				HeroChipPurchaseWindow.gameObject.SetActive(true);
			}
		}
		else
		{
			// Same flow as the hero branch, using SuperHeroChip and the click sound.
			if(PlayerPrefs.GetInt("SuperHeroChip") >= ChipCount)
			{
				MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(MainLobbyUIController.Instance.ClickSound);
				PlayerPrefs.SetInt("SuperHeroChip",PlayerPrefs.GetInt("SuperHeroChip")-ChipCount);

				string keyName = "awaken"+PlayerPrefs.GetInt("SelectHeroID").ToString();
				PlayerPrefs.SetInt(keyName,PlayerPrefs.GetInt(keyName)+1);

				gameObject.SendMessage("SelectRole");
				HeroChipPurchaseWindow.gameObject.SetActive(false);
				SuperHeroChipPurchaseWindow.gameObject.SetActive(false);
				gameObject.SendMessage("SetManagerLobbyUI",true);
				AwakeWindow.gameObject.SetActive(false);
			}
			else
			{
				AwakeWindow.gameObject.SetActive(false);
				SuperHeroChipPurchaseWindow.gameObject.SetActive(true);
			}
		}


	}

	public void GetHeroChop()
	{
		MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(LuckySpinManager.Instance.rewardSound);

		// Only the product name is passed; what it grants is decided by the receiver of
		// OnCMBDirectPayToGo.
		gameObject.SendMessage("OnCMBDirectPayToGo","HeroChip25");
		HeroChipPurchaseWindow.gameObject.SetActive(false);
	}

	public void GetSuperHeroChop()
	{
		MainLobbyUIController.Instance.mainLobbySoundSource.PlayOneShot(LuckySpinManager.Instance.rewardSound);

		gameObject.SendMessage("OnCMBDirectPayToGo","SuperHeroChip25");
		SuperHeroChipPurchaseWindow.gameObject.SetActive(false);
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the delay stretches if Time.timeScale is lowered.
	/// </summary>
	IEnumerator closeChipPanel()
	{
		yield return new WaitForSeconds(0.15f);
		gameObject.SendMessage("SetManagerLobbyUI",true);
	}
}
