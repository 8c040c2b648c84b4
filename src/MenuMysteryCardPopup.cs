using UnityEngine;
using System.Collections;

/// <summary>
/// Offers a mystery card for a video: the zone-3 video, once watched, is turned into a card by
/// MenuMain2.VideoShown.
/// </summary>
public class MenuMysteryCardPopup : IMenu
{
	public tk2dUIItem VideoButton;
	public tk2dUIItem CloseButton;
	
	void Start()
	{
		VideoButton.OnClick += VideoButtonOnClick;
		CloseButton.OnClick += OnBackButtonPressed;
	}
	
	void VideoButtonOnClick()
	{
		AVAdColonyManager.Instance.AttemptShowVideo(3);
	}
}
