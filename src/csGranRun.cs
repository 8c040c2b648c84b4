using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The menu scene's director: places the main camera for each menu and puts the selected rider
/// in the scene.
/// </summary>
public class csGranRun : MonoBehaviour
{
	private const float CAMERA_TWEEN_TIME = 0.5f;
	
	public static csGranRun Instance;
	
	[Serializable]
	public class CameraTransforms
	{
		public Transform MainMenu;
		public Transform Options;
		public Transform Missions;
	}
	
	public CameraTransforms MenuCamTransforms;
	
	private GameObject m_Character;
	
	/// <summary>
	/// Obstacle sounds are off (the sound setting).
	/// </summary>
	public bool ObstaclesMuted { get; private set; }
	
	void Awake()
	{
		Instance = this;
	}
	
	public void ApplyCameraTransform(Transform target)
	{
		AVUtility.TweenPositionEaseInOut(Camera.main.gameObject, CAMERA_TWEEN_TIME, target.position);
		Camera.main.transform.rotation = target.rotation;
	}
	
	public void ApplyCameraTransform(CutsceneCameraTransform cameraTransform)
	{
		ApplyCameraTransform(GetTransform(cameraTransform));
	}
	
	/// <summary>
	/// Moves the camera there at once (its one caller passes instant true).
	/// </summary>
	public void ApplyInstantCameraTransform(CutsceneCameraTransform cameraTransform, bool instant)
	{
		Transform target = GetTransform(cameraTransform);
		Camera.main.transform.position = target.position;
		Camera.main.transform.rotation = target.rotation;
	}
	
	private Transform GetTransform(CutsceneCameraTransform cameraTransform)
	{
		return cameraTransform == CutsceneCameraTransform.AGR2_MAINMENU ? MenuCamTransforms.MainMenu : MenuCamTransforms.Options;
	}
	
	/// <summary>
	/// Replaces the rider in the scene with the selected rider and costume. The menu asks for it
	/// with (false, true); this scene has one pose, so the flags change nothing.
	/// </summary>
	public void CreateCharacter(bool onBoard, bool inMenu)
	{
		if (m_Character != null)
			Destroy(m_Character);
		
		BMXCharacterAssetData character = BMXCharaceBikeManager.Instance.GetCharacter(PlayerData.CharacterSelected, PlayerData.CharacterCostumeSelected);
		if (!character.IsLoaded())
			character.Load();
		
		m_Character = (GameObject)Instantiate(character.ObjectData);
		m_Character.transform.parent = transform;
		m_Character.transform.localPosition = Vector3.zero;
	}
	
	public void MuteObstacles(bool mute)
	{
		ObstaclesMuted = mute;
	}
}
