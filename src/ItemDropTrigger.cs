/*
 * Grants a one-time reward when a collider whose GameObject name contains "Player" enters this
 * trigger, then destroys the pickup. With BonusDrop at -1, DropChance rolls 0–99 against a weight
 * table and OpenItem grants the reward for the chosen index: gold, fantasy coins, a hero or super
 * hero shard, kill count, or nothing. Any other BonusDrop value picks a fixed reward instead.
 * Rewards go to PlayerPrefs, to the ManagerStage object via SendMessage, and to UIManager drop
 * text.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDropTrigger : MonoBehaviour 
{
	/// <summary>
	/// Weights per reward index, read by the roll. DropChance replaces this list with its default
	/// table before each roll, so values set on the component do not affect the roll.
	/// </summary>
	public List<int> OpenChance;
	/// <summary>
	/// -1 selects the random roll. 1, 10, 50 and 100 select a fixed reward. Any other value grants
	/// nothing but still refreshes the stage coin display.
	/// </summary>
	public int BonusDrop = -1;
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name.Contains("Player"))
		{
			DropChance();
			Destroy(gameObject);
		}
	}

	void DropChance()
	{
		if(BonusDrop == -1)
		{
			OpenChance = new List<int>(){10,10,10,10,20,20,20};
			int Chance = 0;

			// The int overload excludes the upper bound, so the roll is 0–99. The default weights
			// sum to 100, so every roll lands in some index.
			int RandomValue = Random.RandomRange(0,100);

			Debug.Log(RandomValue);
			if(PlayerPrefs.GetInt("FantasyCoins") > 20)
			{
				// Above 20 fantasy coins, the coin reward's 10 points move to index 5, which
				// grants nothing, and the total stays 100. Index 1 then owns the empty range
				// [10,10), so a roll of 15 selects index 2, whose range is [10,20).
				OpenChance[1] = 0;
				OpenChance[5] += 10;
			}
			// Each index owns the range [Chance, Chance+weight). For example, a roll of 25 passes
			// 10 and 20 and falls in [20,30), which selects index 2.
			for(int i = 0; i < OpenChance.Count; i++)
			{
				int TempChance = Chance + OpenChance[i];
				
				if(TempChance > RandomValue && RandomValue >= Chance)
				{
					print("Got Type:"+i);
					OpenItem(i);
					break;
				}
				
				Chance += OpenChance[i];
			}
		}
		else
		{
			// Fixed rewards mirror OpenItem's gold, coin and shard cases, without the level and
			// count checks.
			switch(BonusDrop)
			{
				case 1:
					GameObject.Find("ManagerStage").gameObject.SendMessage("Set_Gold",100);
					UIManager.Instance.SetDropText("获得金币100");
				break;
				case 10:

					UIManager.Instance.SetDropText("[7628f0]获得奇幻币5枚");
					PlayerPrefs.SetInt("FantasyCoins",PlayerPrefs.GetInt("FantasyCoins")+5);
				break;
				case 50:
					
					UIManager.Instance.SetDropText("[f06a28]英雄碎片");
					PlayerPrefs.SetInt("HeroChip",PlayerPrefs.GetInt("HeroChip")+1);
				break;
				case 100:
					
					UIManager.Instance.SetDropText("[f06a28]新★英雄碎片");
					PlayerPrefs.SetInt("SuperHeroChip",PlayerPrefs.GetInt("SuperHeroChip")+1);
					break;
			}

			// Runs for every BonusDrop other than -1, including values no case matches.
			UIManager.Instance.SetStageFantastCoins();
		}
	}

	/// <summary>
	/// Maps a roll index to a reward. Every branch of cases 2 and 3 grants one shard with the same
	/// text, whatever the stored count or the level. Cases 4 and 5 grant nothing.
	/// </summary>
	void OpenItem(int Index)
	{
		switch(Index)
		{
		case 0:
			GameObject.Find("ManagerStage").gameObject.SendMessage("Set_Gold",100);
			UIManager.Instance.SetDropText("获得金币100");
			break;
		case 1:
			UIManager.Instance.SetDropText("[7628f0]获得奇幻币5枚");
			PlayerPrefs.SetInt("FantasyCoins",PlayerPrefs.GetInt("FantasyCoins")+5);
			UIManager.Instance.SetStageFantastCoins();
			break;
		case 2:
			if(PlayerPrefs.GetInt("HeroChip") < 20)
			{
				if(NPCDropManager.Instance.Level == 2)
				{
					UIManager.Instance.SetDropText("[f06a28]英雄碎片");
					PlayerPrefs.SetInt("HeroChip",PlayerPrefs.GetInt("HeroChip")+1);
				}
				else
				{
					UIManager.Instance.SetDropText("[f06a28]英雄碎片");
					PlayerPrefs.SetInt("HeroChip",PlayerPrefs.GetInt("HeroChip")+1);
				}
			}
			else
			{
				UIManager.Instance.SetDropText("[f06a28]英雄碎片");
				PlayerPrefs.SetInt("HeroChip",PlayerPrefs.GetInt("HeroChip")+1);
			}
			
			break;
		case 3:
			if(PlayerPrefs.GetInt("SuperHeroChip") < 20)
			{
				if(NPCDropManager.Instance.Level == 2)
				{
					UIManager.Instance.SetDropText("[f06a28]新★英雄碎片");
					PlayerPrefs.SetInt("SuperHeroChip",PlayerPrefs.GetInt("SuperHeroChip")+1);
				}
				else
				{
					UIManager.Instance.SetDropText("[f06a28]新★英雄碎片");
					PlayerPrefs.SetInt("SuperHeroChip",PlayerPrefs.GetInt("SuperHeroChip")+1);
				}
			}
			else
			{
				UIManager.Instance.SetDropText("[f06a28]新★英雄碎片");
				PlayerPrefs.SetInt("SuperHeroChip",PlayerPrefs.GetInt("SuperHeroChip")+1);
			}
		break;
		case 4:
		break;
		case 5:
			break;
		case 6:
			// The kill bonus amount comes from NPCDropManager.KillCountPlus, read once for the
			// message and once for the text.
			GameObject.Find("ManagerStage").gameObject.SendMessage("Set_Kill",NPCDropManager.Instance.KillCountPlus);
			UIManager.Instance.SetDropText("[ff0000]获得"+NPCDropManager.Instance.KillCountPlus+"杀敌数");
			break;
		}
	}
}
