/*
 * Moves an object to a position over time with an ease-in-out tween.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Small shared helpers.
/// </summary>
public static class AVUtility
{
	public static void TweenPositionEaseInOut(GameObject go, float time, Vector3 pos)
	{
		TweenPosition.Begin(go, time, pos).method = UITweener.Method.EaseInOut;
	}
}
