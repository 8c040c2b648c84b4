/*
 * Shows and hides the rider's helmet power-up and a separate magnet helmet on the head bone,
 * hiding the hat hair while either is shown. Setup must run first to attach both helmets.
 * ShowHelmet spends one stored helmet and starts the shared countdown in GameData, while
 * ShowHelmetForMegaRamp starts the countdown without spending one. UpdateHelmet counts down and
 * hides the helmet when time runs out.
 */
using UnityEngine;

public class HelmetController : MonoBehaviour
{
	public Transform HelmetBone;
	public GameObject HatHair;
	
	GameObject Helmet;
	GameObject MagnetHelmet;

    bool isActive;
    bool isMagnetActive;

    public virtual void Setup(GameObject Helmet, GameObject MagnetHelmet, Transform bmxBoy) 
	{
        // Enables helmet use, since ShowHelmet refuses while GameData.CanUseHelmet is false.
        GameData.CanUseHelmet = true;
        this.Helmet = Helmet;
        this.MagnetHelmet = MagnetHelmet;
        Helmet.transform.parent = HelmetBone;
        Helmet.transform.localPosition = Vector3.zero;
        MagnetHelmet.transform.parent = HelmetBone;
        MagnetHelmet.transform.localPosition = Vector3.zero;
        this.Helmet.SetActive(false);
        this.MagnetHelmet.SetActive(false);
    }

    /// <summary>
    /// Always refreshes the timer and HUD entry, even when a helmet is already on; mission
    /// progress, visuals and sound happen only on first activation.
    /// </summary>
    public void ShowHelmetForMegaRamp()
    {
        GameData.HelmetTimeRemaining = GameConstants.HelmetLength;
        NMenuManager.Manager.GetMenuPlay().ActivatePowerup(PowerUpType.Helmet, GameData.HelmetTimeRemaining);

        if (!isActive)
        {
            Mission.AddProgressToMissions(MissionType.UseHelmet, 1);
            isActive = true;
            Helmet.SetActive(true);
            if (HatHair != null) HatHair.SetActive(false);

            GameAudioController.PlayHelmetEquip();
        }

    }
	
	public bool ShowHelmet()
	{
        if(GameData.HelmetQuantity > 0 && !isActive && GameData.CanUseHelmet)
        {
            GameData.HelmetQuantity -= 1;
            GameData.HelmetTimeRemaining = GameConstants.HelmetLength;
            NMenuManager.Manager.GetMenuPlay().ActivatePowerup(PowerUpType.Helmet, GameData.HelmetTimeRemaining);
            Mission.AddProgressToMissions(MissionType.UseHelmet, 1);
            isActive = true;
            Helmet.SetActive(true);
            if (HatHair != null) HatHair.SetActive(false);

            GameAudioController.PlayHelmetEquip();
            return true;
        }
        else
        {
            // With no helmets left and none worn, the HUD entry is activated and then deactivated
            // at once.
            if (GameData.HelmetQuantity <= 0 && !isActive && GameData.CanUseHelmet)
            {
                NMenuManager.Manager.GetMenuPlay().ActivatePowerup(PowerUpType.Helmet, GameData.HelmetTimeRemaining);
                NMenuManager.Manager.GetMenuPlay().DeactivatePowerup(PowerUpType.Helmet);
            }
        }
        return false;
	}
    
    public void ShowMagnetHelmet(){
        isMagnetActive = true;
        if (MagnetHelmet != null)
        {
            MagnetHelmet.SetActive(true);
        }
        if (HatHair != null)
        {
            HatHair.SetActive(false);
        }
    }

    public void HideMagnetHelmet()
    {
        isMagnetActive = false;
        if (MagnetHelmet != null)
        {
            MagnetHelmet.SetActive(false);
        }
        if (HatHair != null)
        {
            HatHair.SetActive(true);
        }
    }
		
	/// <summary>
	/// Returns true only on the call that takes the timer to zero or below, e.g. 0.05 left minus dT
	/// 0.1 hides the helmet; later calls return false.
	/// </summary>
	public bool UpdateHelmet(float dT)
	{
		if(GameData.HelmetTimeRemaining>0)
		{
			GameData.HelmetTimeRemaining -= dT;
			if(GameData.HelmetTimeRemaining <= 0)
			{
				HideHelmet();
				return true;
			}
		}
		return false;
	}
	
	public void HideHelmet()
	{
        NMenuManager.Manager.GetMenuPlay().DeactivatePowerup(PowerUpType.Helmet);
        isActive = false;
		
		// Hat hair stays hidden while the magnet helmet is still shown.
		if(HatHair != null && !isMagnetActive)
		{
            HatHair.SetActive(true);
		}
		
		if(Helmet != null)
		{
            Helmet.SetActive(false);
		}
	}

    public bool IsActive()
    {
        return isActive;
    }

    public bool IsMagnetActive()
    {
        return isMagnetActive;
    }
}
