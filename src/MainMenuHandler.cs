/*
 * Controls the main menu. Awake shows a top banner ad and makes sure at least level 1 is stored as
 * unlocked. Start counts launches for the rate-us prompt and starts the menu music. The public
 * methods open dialogs, open store pages, quit, or move to level selection. Pressing Escape shows
 * an ad and, one second later, the exit dialog; the once flag blocks repeat presses in between.
 */
using UnityEngine;
using System.Collections;

public class MainMenuHandler : MonoBehaviour {
	private bool once;
    #region CustomMembers

    public GameObject settingsDialogue;
	public GameObject levelSelection;
	public GameObject rateUsDialogue;
	public GameObject storeDialogue;
	public GameObject ExitDialogue;

	#endregion

	#region UnityCallbackFunctions

	void Awake()
    {
		GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowBanner_Top ();

        // GetInt without a default returns 0 for a missing key, so a first launch stores 1
        // unlocked level.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked) == 0) {
			PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 1);
		}
	}
    

	void Start()
    {
        ShowRateUsDialogue ();
        SoundManager.instance.SetMainMenuMusic (true);
    }

	void Update(){
		// GetKey is true on every frame the key is held, so the flag stops a held key from
		// starting several ads and coroutines.
		if (Input.GetKey (KeyCode.Escape) && !once) {
			once = true;

			GameObject.Find ("Ads_Manager").GetComponent<AdManager> ().ShowNonSkipable ();

			// The once flag is cleared only when this coroutine ends, so the next Escape press
			// works only after the exit dialog has appeared.
			StartCoroutine ("EnableExitAd");

			print (once);
		}
	}

	IEnumerator EnableExitAd(){
		
		yield return new WaitForSeconds (1);
		ExitDialogue.SetActive(true);
		once=false;

	}

	#endregion

	#region GuiCallbackFunctions

	public void AboutUsClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();

	}

	public void StoreClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();
		storeDialogue.SetActive (true);
	}

	public void SettingsClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();
        settingsDialogue.SetActive (true);
	}

	public void PlayButtonClicked()
    {
		SoundManager.instance.PlayButtonClickSound ();
		SoundManager.instance.SetMainMenuMusic (false);
		SoundManager.instance.SetSelectionScreenMusic (true);
		levelSelection.SetActive (true);
		gameObject.SetActive (false);
	}

	void ShowRateUsDialogue()
    {
		// While RateUs is 0, the dialog shows when the counter is a multiple of 3; the counter
		// starts at 1 and rises every launch, so launches 3, 6, 9 show it.
		if (PlayerPrefs.GetInt("RateUs") == 0) {
			if ((PlayerPrefs.GetInt("RateIt",1) % 3) == 0) {
				rateUsDialogue.SetActive (true);
			}
		} 
		// The increment runs after the check: a stored 3 shows the dialog and then stores 4.
		PlayerPrefs.SetInt("RateIt",(PlayerPrefs.GetInt("RateIt",1)+1));
		
	}
	public void MoreGames(){
		SoundManager.instance.PlayButtonClickSound ();
		GameObject.Find ("Ads_Manager").GetComponent<AdManager> ().ShowInterstitial ();
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void RateUs(){
		SoundManager.instance.PlayButtonClickSound ();
		GameObject.Find ("Ads_Manager").GetComponent<AdManager> ().ShowInterstitial ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game");
	}

    public void ExitYesPress()
    {
        Application.Quit();
    }

	public void ExitNoPress(){

		ExitDialogue.SetActive (false);

	}

	#endregion
}
