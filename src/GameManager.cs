/*
 * Chooses the part of the scene to activate when it loads, going by GameConstants flags: level
 * selection if TakeToSs is set, gameplay if PlayLevel is set and takeToMm is not, otherwise the
 * main menu. Each branch clears some of those flags, so the next load does not repeat the same
 * route by accident. While enabled, it also listens for AdManager's rewarded-video event and
 * passes the reward to the level-end, robot-selection or level-selection script.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public GameObject mainMenu;
	public GameObject[] ssDetails;
	public GameObject levelHandler;
	public GameObject gpManager;
	public GameObject gpUiManager;
	public GameObject Environment;
	public GameObject character;
	public GameObject punchingCharacter;
	public GameObject npcManager;
	public GameObject mainCam;
	public GameObject thirdPersonCamera;
	public GameObject dailyAwardDialogue;

	private bool 		bannerNotVisible;

	public LevelSelectionScript levelSelectionScript;
	public RobotSelectionHandler robotSelectionHandler;
	public LevelEndHandler		 levelEndHandler;

	void Awake()
	{
		// Only the first GameManager becomes instance, and a later one still runs the rest of
		// Awake.
		if (instance == null) 
		{
			instance = this;
		}

		Time.timeScale = 1;

		// TakeToSs takes precedence: with both it and PlayLevel set, level selection is shown and
		// PlayLevel is cleared there.
		if(GameConstants.TakeToSs)
		{
			SetLevelSelection ();
		}
		else if(GameConstants.PlayLevel && !GameConstants.takeToMm)
		{
			SetGame ();
		}
		else
		{
			SetMm ();
		}

	}

	void OnEnable()
	{
		AdManager.OnRewardedVideoCompleted += onRewardedVideoAdShownEvent;
	}

	void OnDisable()
	{
		AdManager.OnRewardedVideoCompleted -= onRewardedVideoAdShownEvent;
	}

	/// <summary>
	/// The order of checks picks what a rewarded video pays for: next-level unlock first, then
	/// coins, then the watch-video level; a video shown with none of them chosen pays nothing.
	/// </summary>
	private void onRewardedVideoAdShownEvent()
	{
		if(GameConstants.unlockNextLevel)
		{
			// unlockNextLevel is not cleared here, while the other two flags are reset before
			// their handler runs.
			levelEndHandler.VideoCompleted();
		}
		else if(GameConstants.addCoins)
		{
			GameConstants.addCoins = false;
			robotSelectionHandler.AddCoinsForWatchVideo();
		}
		else if(GameConstants.playWatchVideoLevel)
		{
			GameConstants.playWatchVideoLevel = false;
			levelSelectionScript.startWatchVideoLevel();
		}
	}

	void SetLevelSelection()
	{
		GameConstants.PlayLevel 	= false;

		SoundManager.instance.SetSelectionScreenMusic(true);

		GameConstants.TakeToSs  	= false;
		GameConstants.takeToMm  	= false;

		for(int i = 0; i < ssDetails.Length; i++)
		{
			ssDetails[i].SetActive(true);
		}
	}

	void SetGame()
	{
		HideBanner();

		GameConstants.PlayLevel 	= false;

		Environment.SetActive(true);
		levelHandler.SetActive(true);
		npcManager.SetActive(true);
		gpUiManager.SetActive(true);
		gpManager.SetActive(true);

		// The level model's isFightingLevel picks the pair to enable: the main camera with the
		// flying character, or the third-person camera with the punching character.
		if (!LevelHandler.instance.levelModel.GetComponent<LevelModel> ().isFightingLevel) {
			mainCam.SetActive (true);
			character.SetActive (true);
		} else {
			thirdPersonCamera.SetActive (true);
			punchingCharacter.SetActive (true);
		}
	}

	void SetMm()
	{

		// gameJustStarted is false only on the first main-menu visit of the process. That visit
		// sets it and starts the banner coroutine, and every later visit calls ShowBackToHomeAd
		// instead.
		if (GameConstants.gameJustStarted) {
			ShowBackToHomeAd ();
		} else {
			GameConstants.gameJustStarted = true;
			StartCoroutine (ShowBanner ());
		}
	
		GameConstants.takeToMm  = false;
		mainMenu.SetActive(true);
	}

	IEnumerator ShowBanner(){
		yield return new WaitForSeconds (5.0f);
	}

	void HideBanner(){
	}

	void ShowBackToHomeAd(){
	}

	void OnClaimReward(){

		dailyAwardDialogue.SetActive (true);
	
	}
}
