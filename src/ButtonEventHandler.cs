using UnityEngine;
using System;

/// <summary>
/// NGUI button: raises onTouchUpInside on NGUI's click message.
/// </summary>
public class ButtonEventHandler : MonoBehaviour
{
	public event EventHandler onTouchUpInside;
	
	void OnClick()
	{
		if (onTouchUpInside != null)
			onTouchUpInside(this, EventArgs.Empty);
	}
}
