using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The scene's one message dialog; its own object shows while a question is open. A button hides
/// the dialog, then gives its answer to the callback.
/// </summary>
public class AVMsgBox : MonoBehaviour
{
	private static AVMsgBox Instance;
	
	public tk2dTextMesh Title;
	public tk2dTextMesh Message;
	public tk2dUIItem YesButton;
	public tk2dUIItem NoButton;
	public tk2dUIItem OkButton;
	
	private Action<AVMsgBoxResponse> m_Callback;
	
	void Awake()
	{
		Instance = this;
	}
	
	void Start()
	{
		YesButton.OnClick += () => Answer(AVMsgBoxResponse.YES);
		NoButton.OnClick += () => Answer(AVMsgBoxResponse.NO);
		OkButton.OnClick += () => Answer(AVMsgBoxResponse.OK);
		gameObject.SetActive(false);
	}
	
	public static void Show(string title, string message, AVMsgBoxType type, Action<AVMsgBoxResponse> callback)
	{
		Instance.Title.text = title;
		Instance.Message.text = message;
		Instance.YesButton.gameObject.SetActive(type == AVMsgBoxType.YES_NO);
		Instance.NoButton.gameObject.SetActive(type == AVMsgBoxType.YES_NO);
		Instance.OkButton.gameObject.SetActive(type == AVMsgBoxType.OK);
		Instance.m_Callback = callback;
		Instance.gameObject.SetActive(true);
	}
	
	public static bool IsShowingDialog()
	{
		return Instance.gameObject.activeSelf;
	}
	
	void Answer(AVMsgBoxResponse response)
	{
		gameObject.SetActive(false);
		m_Callback(response);
	}
}
