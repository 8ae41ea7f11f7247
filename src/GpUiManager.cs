/*
 * Runs the in-level HUD: a level timer, a stamina bar, a health bar and the control sets shown for
 * each level type, plus the complete, fail and pause dialogues. Other scripts drive it through
 * public methods such as SetLevelType, ShowControls, UpdateHealthBar and ManagePickUp. Button
 * handlers pass input on through static events. Nothing counts down until ShowControls clears
 * isGamePaused, and HideControls sets it again. The end-of-level paths share the
 * GameConstants.levelFailed and levelComplete flags, so only the first of complete, fail or
 * tutorial end takes effect in a level.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using CnControls;


public class GpUiManager : MonoBehaviour
{
	/// <summary>
	/// Reassigned on every OnEnable, so it refers to the most recently enabled manager; instance
	/// below is set in Awake only while it is empty or its object is destroyed.
	/// </summary>
	public static GpUiManager gpui_instance;
	public GameObject shield_animation, arm_shield, back_shield;

	/// <summary>
	/// The events are static, so they are shared by every manager and keep their subscribers until
	/// those remove themselves; each raise checks for null because an event with no subscribers is
	/// null.
	/// </summary>
	public static event FlyPressed OnFlyPressed;
	public static event RobotDied OnRobotDied;
	public static event FirePressed OnFirePressed;
	public static event EquipWeaponPressed OnEquipWeaponPressed;
	public static event RocketFirePressed OnRocketFirePressed;
	public static event PickUpPressed OnPickUpPressed;
	public static event JoyStickManager DisableJoyStick;
	public static event StopFlying StopRobotFlying;
	public static event LowHealthWarning ShowWarning;
	public static event HealthMaintained CancelWarning;

	public GameObject player;

	bool isShootingLevel, isRescueLevel, isDualLevel, isFightingLevel;
	/// <summary>
	/// Starts true, so the timer and stamina stay frozen through the loading and objective screens
	/// until ShowControls runs.
	/// </summary>
	bool isGamePaused = true;
	/// <summary>
	/// Set by ManagePickUp and cleared by HasPickedUp; ShowControls reads it to decide whether the
	/// pick-up button stays visible.
	/// </summary>
	bool inPickingPosition;

	public Button rocketLauncherButton;

	public GameObject[] commonControls;
	public GameObject[] shootingControls;
	public GameObject[] rescueControls;
	public GameObject[] thirdPersonControls;
	public GameObject[] images;

	public GameObject map;

	public Image healthBarFiller;
	public Image timerFiller;
	public Image staminaFiller;
	public Text criminalCount;
	public Text criminalCountPunch;

	public GameObject objectiveDialogue;
	public GameObject levelCompleteDialogue;
	public GameObject pauseDialogue;
	public GameObject levelFailDialogue;
	public GameObject realLoading, dummyLoading, tutorialEndDialogue;
	public GameObject watchVideoToUnlock;

	public RectTransform joyStickPosition;
	public RectTransform joystickBase;

	bool isFlying;

	public GameObject coinField, coinField2;
	public Text coinText,coinText2;


	/// <summary>
	/// Fraction of the timer bar drained per second; a full bar lasts 1 / timeDecreaseAmount
	/// seconds, for example 100 s at 0.01.
	/// </summary>
	public float timeDecreaseAmount;
	public float staminaIncreaseAmount;
	public float staminaDecreaseAmount;

	public GameObject thirdPersonJoystick;

	bool once;

	public GameObject GlowImage;


	public GameObject doubleHealthButton, doubleTimeButton;
	public GameObject[] reasonsOfLevelFail;
	int levelNumber;
	public static GpUiManager instance;


	// For New Robot
	public GameObject shield_button, machine_gun, rocket_launcher ,left_flare, right_flare, shield ;
	public Animator anim;
	public Image shield_bar_image;
	public GameObject shield_bar;
	public GameObject robot_shield;
	public GameObject left_gun, right_gun;
	public GameObject Shield_particals;


	// -------------------------------------------------------------
	public void Awake()
	{
		if (instance == null)
			instance = this;
	}
	private void OnEnable()
	{
		gpui_instance = this;
		levelNumber = GameConstants.currentLevel;
		// The two halvings stack: at 0.01, a level from 14 up with double time bought drains at
		// 0.0025 per second, so the bar lasts 400 s instead of 100 s.
		if (levelNumber >= 14)
		{
			timeDecreaseAmount = timeDecreaseAmount / 2;
		}
		//-----------------------------------Call when Double time Purchse ------------------
		if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime, 0)==1)
		{

			timeDecreaseAmount = timeDecreaseAmount / 2;
		}
		// Halving the drain doubles flight time on a full bar; regeneration is unchanged.
		if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleStamina, 0) == 1)
		{

			staminaDecreaseAmount = staminaDecreaseAmount / 2;
		}

		// These statics outlive the scene, so they are reset here; otherwise the guards in the
		// dialogue methods would block every later level, and a shield left on would take hits.
		GameConstants.levelFailed = false;
		GameConstants.levelComplete = false;
		GameConstants.shield_check = false;

		StartCoroutine(ShowRealLoading());


	}
	IEnumerator ShowRealLoading()
	{
		realLoading.SetActive(true);
		yield return new WaitForSeconds(6);
		realLoading.SetActive(false);

	}

	
	IEnumerator DestroyPunchingCharacter()
	{
		yield return new WaitForSeconds(1.5f);
	}


	#region UI FUNCTIONS
	
	
	void Update()
	{
		// Only levels numbered up to TotalLevels have a timer; later levels never fail on time.
		if (!isGamePaused && levelNumber <= GameConstants.TotalLevels)
		{
			timerFiller.fillAmount -= timeDecreaseAmount * Time.deltaTime;
			if (timerFiller.fillAmount <= 0)
			{
				timerFiller.fillAmount = 0;
				isGamePaused = true;
				// Index into reasonsOfLevelFail that ShowReason uses; 0 marks a timeout and 1
				// marks death in UpdateHealthBar.
				GameConstants.reasonOfFailure = 0;
				if (LevelHandler.instance.levelModel.isFightingLevel)
				{
					Debug.LogError("worked");
					StartCoroutine(DestroyPunchingCharacter());
				}
				// The levelFailed guard inside ShowLevelFailDialogue keeps a death and a timeout
				// from both running the fail sequence.
				ShowLevelFailDialogue();
			}
		}


		if (!isFlying && !isGamePaused)
		{
			// Snaps to full near the top so the bar settles at exactly 1 instead of creeping
			// toward it.
			if (staminaFiller.fillAmount >= 0.99f)
			{
				staminaFiller.fillAmount = 1;
			}
			else
			{
				staminaFiller.fillAmount += staminaIncreaseAmount * Time.deltaTime;
			}
		}

		if (isFlying && !isGamePaused)
		{
			// When the bar runs dry, flight is cleared here and StopRobotFlying is raised so
			// listeners end the flight; SetFlying(true) must be called again to resume draining.
			staminaFiller.fillAmount -= staminaDecreaseAmount * Time.deltaTime;
			if (staminaFiller.fillAmount <= 0)
			{
				staminaFiller.fillAmount = 0;
				isFlying = false;
				if (StopRobotFlying != null)
					StopRobotFlying();
			}
		}
	}

	/// <summary>
	/// Enabling the button also resets SoundManager's playRocketSoundOnce flag, so the next rocket
	/// can play its sound again.
	/// </summary>
	public void setRocketLauncherButton(bool check)
	{
		rocketLauncherButton.interactable = check;

		if (check == true)
		{
			SoundManager.instance.playRocketSoundOnce = false;
		}
	}

	/// <summary>
	/// Flips the shared GameConstants.flying_check before raising the event, so subscribers read
	/// the new state.
	/// </summary>
	public void flyButtonPressed()
	{
		if (GameConstants.flying_check) {
			GameConstants.flying_check = false;
		} else {
			GameConstants.flying_check = true;
		}
		if (OnFlyPressed != null)
			OnFlyPressed();

	}

	public void fireButtonPressed(bool check)
	{
		if (OnFirePressed != null)
			OnFirePressed(check);
	}

	public void equipWeaponButtonPressed()
	{
		if (OnEquipWeaponPressed != null)
			OnEquipWeaponPressed();
	}

	public void rocketFireButtonPressed()
	{
		if (OnRocketFirePressed != null)
			OnRocketFirePressed();
	}


	/// <summary>
	/// Plays the shield animation and moves the shield from arm to back before raising the event,
	/// then hides the pick-up button, which is rescueControls[0].
	/// </summary>
	public void pickUpButtonPressed()
	{
		anim = shield.GetComponent<Animator> ();

		anim.SetBool ("shield_bool", true);
		anim.Play ("shield_animation");
		arm_shield.SetActive (false);
		back_shield.SetActive (true);


		if (OnPickUpPressed != null)
			OnPickUpPressed();
		rescueControls[0].SetActive(false);
	}

	#endregion

	#region HELPER FUNCTIONS

	/// <summary>
	/// Flags are only ever set true, so calls add up; calling with 4 and then 1 gives a fighting
	/// level that is also a shooting level. Any other value changes nothing.
	/// </summary>
	public void SetLevelType(int type)
	{
		switch (type)
		{
			case 1:
				isShootingLevel = true;
				break;

			case 2:
				isRescueLevel = true;
				break;

			case 3:
				isDualLevel = true;
				break;

			case 4:
				isFightingLevel = true;
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// The order matters: later steps turn off parts of groups that earlier steps turned on. With
	/// the flags from SetLevelType, a fighting level ends up with the third-person controls instead
	/// of the shooting or rescue sets.
	/// </summary>
	public void ShowControls(GameObject dialogueReference)
	{
		SoundManager.instance.SetGp(true);
		dialogueReference.SetActive(false);
		isGamePaused = false;		
		for (int i = 0; i < commonControls.Length; i++)
		{
			commonControls[i].SetActive(true);
		}

		if (isShootingLevel || isDualLevel)
		{
			for (int i = 0; i < shootingControls.Length; i++)
			{
				shootingControls[i].SetActive(true);
			}
		}


		if (isRescueLevel)
		{
			for (int i = 0; i < rescueControls.Length; i++)
			{
				rescueControls[i].SetActive(true);
			}
			// The pick-up button stays visible only while the robot is at a pick-up spot.
			if (!inPickingPosition)
				rescueControls[0].SetActive(false);
		}
		// On levels beyond TotalLevels, commonControls needs at least five entries and
		// shootingControls at least three.
		if (levelNumber > GameConstants.TotalLevels)
		{
			shootingControls[2].SetActive(false);
			commonControls[4].SetActive(false);
		}
		map.SetActive(true);




		// Applied on every level type, so shootingControls needs at least two entries even when
		// the shooting set was never shown.
		shootingControls [0].SetActive (false);
		shootingControls [1].SetActive (false);
		// Here for new robot
		if (isShootingLevel) {
			left_gun.SetActive (true);
			right_gun.SetActive (true);
		}




		// Undoes the shooting and rescue sets shown above and hides commonControls 0, 1, 2 and 5,
		// so a fighting level needs at least six common controls.
		if (isFightingLevel)
		{
			if (isShootingLevel || isDualLevel)
			{
				for (int i = 0; i < shootingControls.Length; i++)
				{
					shootingControls[i].SetActive(false);
				}
			}
			if(isRescueLevel)
			{
				for (int i = 0; i < rescueControls.Length; i++)
				{
					rescueControls[i].SetActive(false);
				}
			}
			for (int i = 0; i < thirdPersonControls.Length; i++)
			{
				thirdPersonControls[i].SetActive(true);
			}
			for (int i = 0; i < images.Length; i++)
			{
				images[i].GetComponent<Image>().enabled = true;
			}
			commonControls[0].SetActive(false);
			commonControls[1].SetActive(false);
			commonControls[2].SetActive(false);
			commonControls[5].SetActive(false);
		}
	}

	/// <summary>
	/// Pauses the timer and stamina and hides every control group that the current flags made
	/// visible; the Image components enabled for fighting levels are left on.
	/// </summary>
	public void HideControls()
	{
		isGamePaused = true;
		SoundManager.instance.SetGp(false);

		for (int i = 0; i < commonControls.Length; i++)
		{
			commonControls[i].SetActive(false);
		}

		if (isShootingLevel || isDualLevel)
		{
			for (int i = 0; i < shootingControls.Length; i++)
			{
				shootingControls[i].SetActive(false);
			}
		}

		if (isRescueLevel)
		{
			for (int i = 0; i < rescueControls.Length; i++)
			{
				rescueControls[i].SetActive(false);
			}
		}

		if (isFightingLevel)
		{
			for (int i = 0; i < thirdPersonControls.Length; i++)
			{
				thirdPersonControls[i].SetActive(false);
			}
		}

		map.SetActive(false);
	}

	public void ShowObjectiveDialogue(string objectiveText)
	{
		objectiveDialogue.SetActive(true);
		objectiveDialogue.GetComponent<ObjectiveDialogueHandler>().SetObjectiveText(objectiveText);
	}

	/// <summary>
	/// Used both at a real pick-up spot and at every level end, so it freezes movement: the
	/// joystick is released, its base is snapped to joyStickPosition, and DisableJoyStick and
	/// StopRobotFlying are raised.
	/// </summary>
	public void ManagePickUp()
	{
		inPickingPosition = true;
		commonControls[0].SetActive(false);
		commonControls[1].SetActive(false);
		commonControls[2].SetActive(false);
		// Releases the joystick as if the finger were lifted, so a held direction does not keep
		// moving the robot after it is hidden.
		commonControls[0].GetComponent<SimpleJoystick>().OnPointerUp();
		rescueControls[0].SetActive(true);
		joystickBase.position = joyStickPosition.position;

		if (DisableJoyStick != null)
			DisableJoyStick();

		if (StopRobotFlying != null)
			StopRobotFlying();
	}

	public void HasPickedUp()
	{
		inPickingPosition = false;
		commonControls[0].SetActive(true);
		commonControls[1].SetActive(true);
		commonControls[2].SetActive(true);
	}
	/// <summary>
	/// Shares the levelComplete guard with the other end-of-level paths, so a second call or a call
	/// after a failure does nothing.
	/// </summary>
	public void TutuorialEnd()
	{
		if (!GameConstants.levelFailed && !GameConstants.levelComplete)
		{
			GameConstants.levelComplete = true;
			// Advances progress only when this is the furthest unlocked level: with LevelsUnlocked
			// 3 on level 3 it becomes 4, while replaying level 2 leaves it at 3. Unlike
			// ShowLevelCompleteDialogue, there is no TotalLevels cap here.
			if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked,0) == levelNumber)
			{
				PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, levelNumber + 1);
			}
			//Increasing coins
			PlayerPrefs.SetInt(MyPlayerPrefs.coins, PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0) + 50);
			PlayerPrefs.SetInt(MyPlayerPrefs.totalCoinsEarned, PlayerPrefs.GetInt(MyPlayerPrefs.totalCoinsEarned, 0) + 50);

			coinText2.text = PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0).ToString();

			SoundManager.instance.SetGp(false);
			SoundManager.instance.levelCompleted = true;
			SoundManager.instance.PlayLevelCompleteSound();

			tutorialEndDialogue.SetActive(true);
			StartCoroutine(ShowCoins(false));
		}
	}

	public void ShowLevelCompleteDialogue()
	{
		if (!GameConstants.levelFailed && !GameConstants.levelComplete)
		{
			SoundManager.instance.PlayWarningBeepSound(false);
			GameConstants.isShowingWarning = false;
			GameConstants.levelComplete = true;
			// The cap stops progress from going past the last level: with TotalLevels 20,
			// finishing level 20 while LevelsUnlocked is 20 leaves it at 20.
			if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == levelNumber &&
			   PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) < GameConstants.TotalLevels)
			{
				PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, levelNumber + 1);
			}
			//Increasing coins
			PlayerPrefs.SetInt(MyPlayerPrefs.coins, PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0) + 50);
			PlayerPrefs.SetInt(MyPlayerPrefs.totalCoinsEarned, PlayerPrefs.GetInt(MyPlayerPrefs.totalCoinsEarned, 0) + 50);
			coinText.text = PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0).ToString();

			SoundManager.instance.levelCompleted = true;
			// ManagePickUp stops input and flight and turns the pick-up button on, so the next
			// line hides that button again. The same three steps appear in HealthLost and
			// ShowLevelFailDialogue.
			HideControls();
			ManagePickUp();
			rescueControls[0].SetActive(false);

			SoundManager.instance.PlayLevelCompleteSound();
			levelCompleteDialogue.SetActive(true);
			StartCoroutine(ShowCoins(true));
			StartCoroutine(CallAd());
		}
	}

	/// <summary>
	/// Reveals the coin field 2 s after the dialogue opens (coinField for a level, coinField2 for
	/// the tutorial) and plays the coin sound 0.3 s later; both waits use scaled time.
	/// </summary>
	IEnumerator ShowCoins(bool val)
	{
		yield return new WaitForSeconds(2);
		if (val)
			coinField.SetActive(true);
		else
			coinField2.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		SoundManager.instance.PlaycoinSound();
	}
	/// <summary>
	/// Finds the ad object by name on each call and shows a non-skippable ad 1 s after the
	/// dialogue.
	/// </summary>
	IEnumerator CallAd()
	{
		yield return new WaitForSeconds(1);
		GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowNonSkipable();


		Debug.Log("ADDDDDDDDDDDDDDDDDDDDDDSSSSSSSSSS");
	}

	public void UpdateEnemyBar(string enemiesKilledSoFar)
	{
		criminalCount.text = enemiesKilledSoFar;
	}

	/// <summary>
	/// healthLeft is a fraction of full health from 0 to 1. Values up to 0.4 show the glow and
	/// raise ShowWarning; higher values hide it and raise CancelWarning. The bar is set last, after
	/// any clamping.
	/// </summary>
	public void UpdateHealthBar(float healthLeft)
	{
		// Unity reports a destroyed object as null, so a destroyed player reference is found again
		// by its Player tag.
		if (player.gameObject == null)
		{
			player = GameObject.FindGameObjectWithTag("Player");
			Debug.Log("player deaath");

		}
		
		// The death path runs only while play is active; a value of 0 or less while paused falls
		// into the low-health branch instead.
		if (healthLeft <= 0 && !isGamePaused)
		{
			healthLeft = 0;
			SoundManager.instance.PlayRobotDeathSound();
			GameConstants.reasonOfFailure = 1;
			HealthLost();
			player.GetComponent<Animator>().Play("pdeath");
			
		}
		else if (healthLeft <= 0.4f)
		{
			GlowImage.SetActive(true);
			if (ShowWarning != null)
				ShowWarning();
		}
		else if (healthLeft > 0.4f)
		{
			GlowImage.SetActive(false);
			if (CancelWarning != null)
				CancelWarning();
		}
		healthBarFiller.fillAmount = healthLeft;

	}

	public void ShowLoading()
	{
		SoundManager.instance.SetGp(false);
		dummyLoading.SetActive(true);
	}

	/// <summary>
	/// Stops play the same way as a failed level and raises OnRobotDied, but it opens no dialogue
	/// and sets no levelFailed flag; listeners of OnRobotDied handle what follows.
	/// </summary>
	void HealthLost()
	{
		SoundManager.instance.PlayWarningBeepSound(false);
		GameConstants.isShowingWarning = false;
		SoundManager.instance.playerDied = true;
		HideControls();
		ManagePickUp();
		rescueControls[0].SetActive(false);
		if (OnRobotDied != null)
			OnRobotDied();
	}

	public void ShowLevelFailDialogue()
	{
		if (!GameConstants.levelFailed && !GameConstants.levelComplete)
		{
			SoundManager.instance.PlayWarningBeepSound(false);
			GameConstants.isShowingWarning = false;
			GameConstants.levelFailed = true;
			SoundManager.instance.playerDied = true;
			SoundManager.instance.levelCompleted = true;
			HideControls();
			ManagePickUp();
			rescueControls[0].SetActive(false);

			SoundManager.instance.PlayLevelFailSound();

			ShowInApp();

			// The count lives in GameConstants and is not reset here, so every second failure (2,
			// 4, ...) offers the unlock video, and only when this is the furthest unlocked level
			// and not the last.
			GameConstants.levelFailCount++;
			if (GameConstants.levelFailCount % 2 == 0 &&
			   PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == GameConstants.currentLevel
			   && GameConstants.currentLevel < GameConstants.TotalLevels)
			{
				watchVideoToUnlock.SetActive(true);
			}
			levelFailDialogue.SetActive(true);

			StartCoroutine(ShowReason());
			StartCoroutine(CallAd());
		}
	}

	/// <summary>
	/// Shows the reason picked by reasonOfFailure 2 s after the dialogue opens, then plays the
	/// stamp sound.
	/// </summary>
	IEnumerator ShowReason()
	{
		yield return new WaitForSeconds(2);
		reasonsOfLevelFail[GameConstants.reasonOfFailure].SetActive(true);
		yield return new WaitForSeconds(0.3f);
		SoundManager.instance.PlayStampSound();
	}

	void ShowInApp()
	{
	}

	public void SetGamePaused(bool check)
	{
		isGamePaused = check;
	}

	public void SetFlying(bool check)
	{
		isFlying = check;
	}

	/// <summary>
	/// Releases the third-person joystick before pausing so no movement input is left pressed.
	/// </summary>
	public void ShowPauseDialogue()
	{
		thirdPersonJoystick.GetComponent<InvectorJoystick>().stopMovement = true;
		thirdPersonJoystick.GetComponent<InvectorJoystick>().OnPointerUp(null);
		SoundManager.instance.PlayWarningBeepSound(false);
		GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowRewardedVideo();
		GameConstants.isShowingWarning = false;
		// A near-zero time scale slows physics and scaled coroutines almost to a stop, and
		// isGamePaused freezes the timer and stamina bars as well.
		Time.timeScale = 0.00001f;
		isGamePaused = true;
		pauseDialogue.SetActive(true);
	}
	#endregion


	// ----------------------------- New Robot Functions -----------------------------

	public void shield_button_function()								// Shield Button Function
	{
		// Toggles blocking: the shared shield_check flag, the particles and the animator's block
		// state all flip together, and shield_health_function reads the same flag.
		anim = shield.GetComponent<Animator>();
		if (GameConstants.shield_check) {
			GameConstants.shield_check = false;
			Shield_particals.SetActive (false);
			anim.SetBool ("block", false);
			anim.Play ("MoveTree");
		} else {
			GameConstants.shield_check = true;
			Shield_particals.SetActive (true);
			anim.SetBool ("block", true);
			anim.Play ("Block_Animation");
		}

	}

	/// <summary>
	/// Each hit removes a tenth of the shield bar, so a full bar lasts about ten hits. anim is
	/// whatever the last shield or pick-up press fetched, or the value set in the inspector.
	/// </summary>
	public void shield_health_function()								// Shield Health Function
	{

		shield_bar_image.fillAmount -= 0.1f;

		// Image clamps fillAmount to the range 0 to 1, so once the subtraction goes below zero the
		// value is exactly 0 and the shield is removed for good.
		if(shield_bar_image.fillAmount == 0)
		{
			robot_shield.SetActive(false);
			shield_button.SetActive(false);
			GameConstants.shield_check = false;
			anim.Play("MoveTree");
		}
	}


	/// <summary>
	/// Delegate types for the static events declared at the top of the class.
	/// </summary>
	public delegate void EquipWeaponPressed();
	public delegate void FirePressed(bool check);
	public delegate void FlyPressed();
	public delegate void HealthMaintained();
	public delegate void JoyStickManager();
	public delegate void LowHealthWarning();
	public delegate void PickUpPressed();
	public delegate void RobotDied();
	public delegate void RocketFirePressed();
	public delegate void StopFlying();
}
