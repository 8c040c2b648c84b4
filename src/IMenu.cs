using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every menu. Panel is the menu's own object: hiding it also stops the menu's Update and
/// coroutines.
/// </summary>
public class IMenu : MonoBehaviour
{
	/// <summary>
	/// Length in seconds of the menus' slide tweens.
	/// </summary>
	public const float TWEEN_POSITION_TIME = 0.3f;
	
	public GameObject Panel;
	
	public virtual void Show()
	{
		Panel.SetActive(true);
	}
	
	public virtual void Hide()
	{
		Panel.SetActive(false);
	}
	
	public bool IsPanelShowing()
	{
		return Panel.activeSelf;
	}
	
	public virtual void OnBackButtonPressed()
	{
		NMenuManager.Manager.PopMenu();
	}
	
	public virtual void StartCameraTransition()
	{
	}
}
