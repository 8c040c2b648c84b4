using UnityEngine;
using System.Collections;

/// <summary>
/// The run's HUD: the coins of the run and the active power-up with its time left.
/// </summary>
public class MenuPlay : IMenu
{
	public tk2dTextMesh CoinsText;
	public GameObject HelmetPowerup;
	public tk2dTextMesh HelmetTimeText;
	
	public override void Show()
	{
		base.Show();
		HelmetPowerup.SetActive(GameData.HelmetTimeRemaining > 0);
	}
	
	void Update()
	{
		CoinsText.text = GameData.CoinHUDString;
		HelmetTimeText.text = Mathf.CeilToInt(GameData.HelmetTimeRemaining).ToString();
	}
	
	/// <summary>
	/// Helmet is the only power-up type; Update shows its time.
	/// </summary>
	public void ActivatePowerup(PowerUpType type, float seconds)
	{
		HelmetPowerup.SetActive(true);
	}
	
	public void DeactivatePowerup(PowerUpType type)
	{
		HelmetPowerup.SetActive(false);
	}
	
	/// <summary>
	/// Back does nothing during a run.
	/// </summary>
	public override void OnBackButtonPressed()
	{
	}
}
