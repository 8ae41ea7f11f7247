/*
 * Handles the end-of-level dialog buttons. NextClicked, HomeClicked and RestartClicked each set
 * time scale back to 1, play the click sound, ask the AdManager on the object named Ads_Manager
 * for an ad, and raise a static event for subscribers. Next moves currentLevel forward unless it
 * is already at TotalLevels. A watch-video level sends the player toward the main menu flags
 * instead. VideoCompleted clears unlockNextLevel, may raise the stored unlock count, and then runs
 * the full Next flow.
 */
using UnityEngine;

public class LevelEndHandler : MonoBehaviour
{
	#region DelegatesDeclaration

	public delegate void NextButtonPressed();

	public delegate void RestartButtonPressed();

	#endregion

	#region DelegatesCreation

	/// <summary>
	/// Raised at the very end of NextClicked, after every flag change, so subscribers see the
	/// updated level and navigation flags.
	/// </summary>
	public static event NextButtonPressed OnNextPressed;

	/// <summary>
	/// Raised by both HomeClicked and RestartClicked, so the event alone does not tell a subscriber
	/// which button was pressed.
	/// </summary>
	public static event RestartButtonPressed OnRestartPressed;

	#endregion

	#region GuiCallbackFunctions

	public void NextClicked()
	{

		GameConstants.TakeToSs = true;
		GameConstants.PlayLevel = true;


		SoundManager.instance.PlayButtonClickSound ();

        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowInterstitial();

        Destroy(GameManager.instance.punchingCharacter);

        Time.timeScale = 1;

        // Stops at the last level: with TotalLevels 20 and currentLevel 20, the level stays 20
        // instead of moving past the end.
        if (GameConstants.currentLevel != GameConstants.TotalLevels) {
			GameConstants.currentLevel++;
		} 

	

		 // A level started from a watch-video card is played once. The flag is cleared, and the
		 // navigation flags switch to takeToMm, overriding the PlayLevel and TakeToSs values set
		 // above.
		 if (GameConstants.isWatchVideoLevel) {

			GameConstants.isWatchVideoLevel=false;

			GameConstants.takeToMm=true;
			GameConstants.PlayLevel = false;
			GameConstants.TakeToSs = false;
		}


		if (OnNextPressed != null) {
			OnNextPressed ();
		}

		
	}

    public void HomeClicked()
    {
        Time.timeScale = 1;

        SoundManager.instance.PlayButtonClickSound();

        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowRewardedVideo();
        Destroy(GameManager.instance.punchingCharacter);

        if (OnRestartPressed != null) {
			OnRestartPressed ();
		}
	}

    public void RestartClicked()
    {
        GameConstants.PlayLevel = true;

        Time.timeScale = 1;

        GameManager.instance.punchingCharacter = null;
        Debug.LogError("ddddddddddd");

        SoundManager.instance.PlayButtonClickSound();

        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowRewardedVideo();

        if (OnRestartPressed != null) {
			Debug.LogError("worked");
			OnRestartPressed ();
		}
	}

    public void watchVideoToUnlockNextLevel()
    {
        SoundManager.instance.PlayButtonClickSound();
        // This only sets the flag; the rewarded video's reward unlocks the level.
        GameConstants.unlockNextLevel = true;
        GameConstants.addCoins = false;
        GameConstants.playWatchVideoLevel = false;
    }

    public void VideoCompleted()
    {
        GameConstants.unlockNextLevel = false;

        // Raises the count only when the player is on the highest unlocked level. For example,
        // with 4 unlocked, currentLevel 4 and TotalLevels 20, it stores 5. Replaying an earlier
        // level leaves the count unchanged.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked,0) == GameConstants.currentLevel) {
			if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked,0) < GameConstants.TotalLevels) {
				PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, (GameConstants.currentLevel + 1));
			}
		}
		// Continues with the normal Next flow, so the ad, the level increment and OnNextPressed
		// all happen after the unlock is stored.
		NextClicked ();
	}

	#endregion
}
