using UnityEngine;
using System.Collections;

/// <summary>
/// Tokens a locked rider collects from mystery cards; at MaxTokens the rider unlocks.
/// </summary>
public class Tokens
{
	public int MaxTokens = 10;
	public int CharacterId;
	private string m_Key;
	
	public Tokens(string key, int characterId)
	{
		m_Key = key;
		CharacterId = characterId;
	}
	
	public int CurrentTokens
	{
		get { return PlayerPrefs.GetInt(m_Key, 0); }
		set { PlayerPrefs.SetInt(m_Key, value); }
	}
}
