using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A mystery card: each showing gives one token to a token rider still locked, chosen at random,
/// and unlocks that rider when its tokens reach the maximum.
/// </summary>
public class MenuMysteryCard : IMenu
{
	public tk2dTextMesh RiderName;
	public tk2dTextMesh TokenCount;
	public tk2dUIItem CloseButton;
	
	void Start()
	{
		CloseButton.OnClick += OnBackButtonPressed;
	}
	
	public override void Show()
	{
		base.Show();
		
		List<Tokens> locked = new List<Tokens>();
		foreach (Tokens t in new Tokens[] { NurseToken.Instance, ZombieToken.Instance, HeroToken.Instance })
		{
			if (!CharacterData.GetDataForID(t.CharacterId).IsUnlocked(0))
				locked.Add(t);
		}
		if (locked.Count == 0)
		{
			RiderName.text = "ALL RIDERS UNLOCKED";
			TokenCount.text = string.Empty;
			return;
		}
		
		Tokens tokens = locked[Random.Range(0, locked.Count)];
		tokens.CurrentTokens++;
		CharacterData rider = CharacterData.GetDataForID(tokens.CharacterId);
		RiderName.text = rider.Name;
		TokenCount.text = tokens.CurrentTokens + "/" + tokens.MaxTokens;
		if (tokens.CurrentTokens >= tokens.MaxTokens)
		{
			rider.Unlock(0);
			TokenCount.text += " UNLOCKED!";
		}
		PlayerData.SaveAll();
	}
}
