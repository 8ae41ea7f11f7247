/*
 * Handles the pause menu buttons. Resume re-enables joystick movement, restores time scale, hides
 * the menu and raises ShowGameControls. Home and Restart both restore time scale, request an ad
 * and raise the same OnRestartPressed event. Restart also sets GameConstants.PlayLevel to true
 * before raising it.
 */
using UnityEngine;

public class PauseHandler : MonoBehaviour
{

    public GameObject thirdPersonJoystick;

    #region DelegatesDeclaration

    public delegate void RestartButtonPressed();

	public delegate void ShowControls(GameObject dialogueReference);

    #endregion

    #region DelegatesCreation

    /// <summary>
    /// Separate from LevelEndHandler.OnRestartPressed, so a listener must subscribe to both to
    /// catch restarts from either menu.
    /// </summary>
    public static event RestartButtonPressed OnRestartPressed;

	public static event ShowControls ShowGameControls;

    #endregion

    #region GuiCallbackFunctions

    public void ResumeClicked()
    {
        thirdPersonJoystick.GetComponent<InvectorJoystick>().stopMovement = false;

        
        Time.timeScale = 1;
		SoundManager.instance.PlayButtonClickSound ();
		// The menu is deactivated before the event is raised, and the event still carries its
		// reference.
		gameObject.SetActive (false);

		if (ShowGameControls != null) {
			ShowGameControls (gameObject);
		}
	}

    public void HomeClicked()
    {
        Time.timeScale = 1;

        SoundManager.instance.PlayButtonClickSound();
        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowRewardedVideo();
        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }
    }

    public void RestartClicked()
    {

        GameConstants.PlayLevel = true;

        Time.timeScale = 1;

        SoundManager.instance.PlayButtonClickSound();

        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowInterstitial();
        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }
    }

    #endregion
}
