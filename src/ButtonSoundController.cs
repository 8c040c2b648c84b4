/*
 * Plays a click sound when the inherited tk2d UI item is clicked, choosing the standard or back
 * sound by ButtonType.
 */
using UnityEngine;

public class ButtonSoundController : tk2dUIBaseItemControl
{
    public enum BUTTON_TYPE
    { 
        STANDARD_BUTTON, 
        BACK_BUTTON, 
        NONE
    }
    public BUTTON_TYPE ButtonType = BUTTON_TYPE.STANDARD_BUTTON;

    /// <summary>
    /// Subscribes on enable and removes the same handler on disable, so each enabled period holds
    /// one subscription; NONE never subscribes.
    /// </summary>
    void OnEnable()
    {
        if ((uiItem) && (ButtonType != BUTTON_TYPE.NONE))
        {
            uiItem.OnClick += PlayClickSound;
        }
    }

    void OnDisable()
    {
        if ((uiItem) && (ButtonType != BUTTON_TYPE.NONE))
        {
            uiItem.OnClick -= PlayClickSound;
        }
    }

    private void PlayClickSound()
    {
        switch (ButtonType)
        { 
            case BUTTON_TYPE.STANDARD_BUTTON:
                GameAudioController.PlayStandardUIClick();
                break;
            case BUTTON_TYPE.BACK_BUTTON:
                GameAudioController.PlayBackUIClick();
                break;
        }
    }
}
