/*
 * Runs gameplay. While enabled, it subscribes to static events from the level, UI, player, weapon,
 * enemy and per-level handler classes and turns each one into calls on the player controller,
 * camera, UI manager or a level handler. LevelHandler.instance.levelModel.isFightingLevel is read
 * at call time and decides whether the flying player or the punching character is moved and which
 * camera is used. Kill counts drive the flow of a level: up to TotalLevels, a full count either
 * reveals a heist picking position or slows time and completes the level, while higher levels
 * count waves of a robot fight. Robot death and low-health warnings run as coroutines that swap
 * the shared robot material's texture and play sounds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GamePlayManager : MonoBehaviour {

	public GameObject 				myPlayer;
	public GameObject 				punchingCharacter;
	public GameObject 				playerCam;
	public GameObject 				thirdPersonCamera;

	/// <summary>
	/// Set in Awake only when LevelHandler.instance exists and its level is not a fighting level.
	/// </summary>
	private HeroCamera 			playerCamera;
	private HeroCtrl 				playerController;
	private HeroControllerExtension playerControllerExtension;

	private ShakeCamera 		    camObj;
	public GameObject 				dustParticles;

	public MiniGun_FireScript_Handler  	   miniGunFireHandler;
	public LauncherMechanics_Handler 	   rocketLauncherHandler;
	public GpUiManager 			 			 gpUiManager;
	public PersonSwitchingHandler 			 personSwitchingHandler;
	public LevelHandler 						levelHandler;

	/// <summary>
	/// Set by SetPickUpPosition from LevelHandler or TriosLevelHandler. OnSetPosition and
	/// OnPickingPosition move the character to it, so one of those events must arrive before they
	/// do.
	/// </summary>
	private Transform 						pickingUpPosition;

	/// <summary>
	/// totalEnemiesToKill comes from SetEnemiesToKill. enemiesKilledSoFar rises in EnemyKilled and
	/// goes back to zero only when a robot-fight wave is finished. A currentLevelType of 3 sends a
	/// full count to a heist handler.
	/// </summary>
	private	int 							totalEnemiesToKill;
	private int 							enemiesKilledSoFar;
	private int 							currentLevelType;

	/// <summary>
	/// Indexed by GameConstants.currentRobot, which must be less than the array length or Awake
	/// throws.
	/// </summary>
	public Texture[] robotTextures;
	public Texture[] rob_shield_textture; 
	/// <summary>
	/// The robot's main texture is swapped on this shared material for the selected robot, for each
	/// warning blink and for the restore afterwards.
	/// </summary>
	public Material  robotMaterial;
	public Texture	 robotDeathTexture;
	public GameObject robotDeathScene;
	public GameObject flareParticles;

	public HiestHandler policeHiestHandler;
	public HiestHandler museumHiestHandler;
	public HiestHandler streetTerrorHiestHandler;
	public HiestHandler roofTopHiestHandler;
	public TriosLevelHandler criminalOnLoose;
	public TriosLevelHandler warDogs;
	public TriosLevelHandler killingSpree;
	public RobotBattleHandler robotBattleHandler;
	public RobotBattleHandler prisonEscapeHandler;
	public RobotBattleHandler gangChaosHandler;
	public RobotBattleHandler scientificExperimentHandler;

	void OnEnable ()
	{
		// If no punching character is assigned, falls back to the first object tagged Player.
		if (punchingCharacter == null) {
			Debug.LogError ("worked");
			punchingCharacter = GameObject.FindGameObjectWithTag ("Player");		
		}

		// Every handler added here has a matching removal in OnDisable, so these static events
		// stop calling this manager once it is disabled.
		LevelHandler.SetPickUpPosition 				 	+= SetPickUpPosition;
		LevelHandler.SetLevelType 					 	+= SetLevelType;
		LevelHandler.SetLevelObjectiveText			 	+= SetLevelObjectiveText;
		LevelHandler.ShowWeaponary					 	+= ShowWeaponary;
		LevelHandler.SetStartPosition 				 	+= SetStartPosition;
		LevelHandler.SetEnemiesToKill 				 	+= SetEnemiesToKill;
        // Robot fights reuse SetEnemiesToKill and ShowLevelObjective, so each new wave count goes
        // through the same enemy-bar path.
        RobotBattleHandler.SetEnemiesToKill             += SetEnemiesToKill;
        RobotBattleHandler.ShowLevelObjective           += ShowLevelObjective;


        GpUiManager.OnFlyPressed 						+= OnFlyPressed;
		GpUiManager.OnFirePressed 					 	+= OnFirePressed;
		GpUiManager.OnEquipWeaponPressed 			 	+= OnEquipWeaponPressed;
		GpUiManager.OnRocketFirePressed 				+= OnRocketFirePressed;
		GpUiManager.OnPickUpPressed 					+= OnPickUpPressed;
		GpUiManager.DisableJoyStick						+= DisableJoyStick;
		GpUiManager.StopRobotFlying 					+= StopRobotFlying;
		GpUiManager.ShowWarning							+= ShowWarning;
		GpUiManager.CancelWarning						+= CancelWarning;
		GpUiManager.OnRobotDied							+= OnRobotDied;

		LauncherMechanics_Handler.SetRocketButton 	 	+= SetRocketButton;

		HeroControllerExtension.NormalizedHealthLeft 	+= NormalizedHealthLeft;
		HeroControllerExtension.HasPickedUpPerson 	 	+= HasPickedUpPerson;
		HeroControllerExtension.SwitchPersons	 	 	+= SwitchPersons;
		HeroControllerExtension.OnLandingEffect	 	 	+= OnLandingEffect;
		HeroControllerExtension.OnSetPosition 		 	+= OnSetPosition;

		NPCAttack.ConsumePlayerHealth 				 	+= ConsumePlayerHealth;

		MiniGun_FireScript_Handler.GunBulletsFired    	+= GunBulletsFired;
		MiniGun_FireScript_Handler.SetYAxis			  	+= SetYAxis;

		HomingMissile_Launcher.RocketFired				+= RocketFired;

		ObjectiveDialogueHandler.ShowControls			+= ShowControls;
		PickUpHandler.OnPickingPosition				  	+= OnPickingPosition;

		BeatingInnocenthandler.ShowLevelObjective	  	+= ShowLevelObjective;
		PushPerson_RoofTop.ShowLevelObjective		  	+= ShowLevelObjective;
		KidnapedSceneHandler.ShowLevelObjective		  	+= ShowLevelObjective;
		AccidentHandler.ShowLevelObjective				+= ShowLevelObjective;
		HiestHandler.ShowLevelObjective					+= ShowLevelObjective;
		petrolPumpBlastHandler.ShowLevelObjective		+= ShowLevelObjective;
		PersonHitHandler.ShowLevelObjective				+= ShowLevelObjective;
		AmbulanceHandler.ShowLevelObjective				+= ShowLevelObjective;
		RoofTopFireHandler.ShowLevelObjective			+= ShowLevelObjective;
		TriosLevelHandler.ShowLevelObjective			+= ShowLevelObjective;

		// FinalSpotHandler raises this two seconds after the player reaches it.
		FinalSpotHandler.LevelCompleteHandler 			+= LevelCompleteHandler;

		CharacterDamage.EnemyKilled						+= EnemyKilled;

		LevelEndHandler.OnNextPressed					+= OnNextPressed;
		LevelEndHandler.OnRestartPressed				+= OnRestartPressed;

		HeroCtrl.RobotFlyingStopped				+= RobotFlyingStopped;

		PauseHandler.ShowGameControls					+= ShowControls;
		PauseHandler.OnRestartPressed					+= OnRestartPressed;

		TutorialHandler.LevelCompleteHandler			+= TutuorialEnd;
		TutorialHandler.DisableJoyStick					+= DisableJoyStick;

		TriosLevelHandler.OnExitPickingPosition 		+= OnExitPickingPosition;
		TriosLevelHandler.SetPickUpPosition				+= SetPickUpPosition;
	
		DropPerson.OnDropingPosition					+= OnDropingPosition;
	}

	void OnDisable ()
	{
		
	GpUiManager.OnFlyPressed 						-= OnFlyPressed;
		GpUiManager.OnFirePressed 					 	-= OnFirePressed;
		GpUiManager.OnEquipWeaponPressed 			 	-= OnEquipWeaponPressed;
		GpUiManager.OnRocketFirePressed 				-= OnRocketFirePressed;
		GpUiManager.OnPickUpPressed 					-= OnPickUpPressed;
		GpUiManager.DisableJoyStick						-= DisableJoyStick;
		GpUiManager.StopRobotFlying 					-= StopRobotFlying;
		GpUiManager.CancelWarning						-= CancelWarning;
		GpUiManager.ShowWarning							-= ShowWarning;
		GpUiManager.OnRobotDied							-= OnRobotDied;

		LauncherMechanics_Handler.SetRocketButton 	 	-= SetRocketButton;

		HeroControllerExtension.NormalizedHealthLeft 	-= NormalizedHealthLeft;
		HeroControllerExtension.HasPickedUpPerson 	 	-= HasPickedUpPerson;
		HeroControllerExtension.SwitchPersons	 	 	-= SwitchPersons;
		HeroControllerExtension.OnLandingEffect	 	 	-= OnLandingEffect;
		HeroControllerExtension.OnSetPosition 		 	-= OnSetPosition;

		NPCAttack.ConsumePlayerHealth 				 	-= ConsumePlayerHealth;

		MiniGun_FireScript_Handler.GunBulletsFired    	-= GunBulletsFired;
		MiniGun_FireScript_Handler.SetYAxis			  	-= SetYAxis;

		HomingMissile_Launcher.RocketFired				-= RocketFired;

		LevelHandler.SetLevelType 					 	-= SetLevelType;
		LevelHandler.SetLevelObjectiveText			 	-= SetLevelObjectiveText;
		LevelHandler.ShowWeaponary					 	-= ShowWeaponary;
		LevelHandler.SetStartPosition 				 	-= SetStartPosition;
		LevelHandler.SetPickUpPosition				 	-= SetPickUpPosition;
		LevelHandler.SetEnemiesToKill				 	-= SetEnemiesToKill;

		ObjectiveDialogueHandler.ShowControls			-= ShowControls;
		PickUpHandler.OnPickingPosition				  	-= OnPickingPosition;

		AccidentHandler.ShowLevelObjective				-= ShowLevelObjective;
		BeatingInnocenthandler.ShowLevelObjective	  	-= ShowLevelObjective;
		PushPerson_RoofTop.ShowLevelObjective		  	-= ShowLevelObjective;
		KidnapedSceneHandler.ShowLevelObjective		  	-= ShowLevelObjective;
		HiestHandler.ShowLevelObjective					-= ShowLevelObjective;
		petrolPumpBlastHandler.ShowLevelObjective		-= ShowLevelObjective;
		PersonHitHandler.ShowLevelObjective				-= ShowLevelObjective;
		AmbulanceHandler.ShowLevelObjective				-= ShowLevelObjective;
		RoofTopFireHandler.ShowLevelObjective			-= ShowLevelObjective;

		FinalSpotHandler.LevelCompleteHandler 			-= LevelCompleteHandler;
		TriosLevelHandler.ShowLevelObjective			-= ShowLevelObjective;

		CharacterDamage.EnemyKilled						-= EnemyKilled;

		LevelEndHandler.OnNextPressed					-= OnNextPressed;
		LevelEndHandler.OnRestartPressed				-= OnRestartPressed;

		HeroCtrl.RobotFlyingStopped				-= RobotFlyingStopped;

		PauseHandler.ShowGameControls					-= ShowControls;
		PauseHandler.OnRestartPressed					-= OnRestartPressed;

		TutorialHandler.LevelCompleteHandler			-= TutuorialEnd;
		TutorialHandler.DisableJoyStick					-= DisableJoyStick;

		TriosLevelHandler.OnExitPickingPosition 			-= OnExitPickingPosition;
		TriosLevelHandler.SetPickUpPosition					-= SetPickUpPosition;

		DropPerson.OnDropingPosition						-= OnDropingPosition;

		RobotBattleHandler.SetEnemiesToKill                -= SetEnemiesToKill;
        RobotBattleHandler.ShowLevelObjective              -= ShowLevelObjective;
    }

	void Awake ()
	{
		print (GameConstants.currentRobot.ToString () + "selected robot");

		// Both branches apply the selected robot's texture; only the non-fighting branch also
		// fills the controller, extension, camera and shake references.
		if (LevelHandler.instance != null && !LevelHandler.instance.levelModel.isFightingLevel) {
			playerController = myPlayer.GetComponent<HeroCtrl> ();
			playerControllerExtension = myPlayer.GetComponent<HeroControllerExtension> ();
			playerCamera = myPlayer.GetComponent<HeroCamera> ();
			camObj = playerCam.GetComponent<ShakeCamera> ();

			SetTexture (robotTextures [GameConstants.currentRobot]);
			Debug.Log ("Value send by " + robotTextures [GameConstants.currentRobot]);
		} else {
			SetTexture (robotTextures [GameConstants.currentRobot]);
			Debug.Log ("Value send by " + robotTextures [GameConstants.currentRobot]);
		}
	}

	void Start ()
	{
		// Shows the starting count after ten seconds; SetEnemiesToKill and EnemyKilled redraw it
		// with no delay.
		StartCoroutine (UpdateEnemyBar (10.0f));
	}

	void OnRobotDied ()
	{
		// On non-fighting levels the death scene is placed at the player's pose and replaces the
		// player. Fighting levels only run the timed sound sequence.
		if (!LevelHandler.instance.levelModel.isFightingLevel) {
			robotDeathScene.transform.position = myPlayer.transform.position;
			robotDeathScene.transform.rotation = myPlayer.transform.rotation;

			myPlayer.SetActive (false);
			robotDeathScene.SetActive (true);

			StartCoroutine (ManageDeathScene ());
		} else {
			StartCoroutine (ManageDeathScene ());
		}
	}

	/// <summary>
	/// Sparks sound for 4 s and the power-off sound for 2 s, so the fail dialogue appears 6 s after
	/// death in scaled time.
	/// </summary>
	IEnumerator ManageDeathScene ()
	{
		SoundManager.instance.PlaySparkSound (true);
		yield return new WaitForSeconds (4.0f);
		SoundManager.instance.PlaySparkSound (false);
		SoundManager.instance.PlayRobotOffSound (true);
		flareParticles.SetActive (false);
		yield return new WaitForSeconds (2.0f);	
		SoundManager.instance.PlayRobotOffSound (false);
		gpUiManager.ShowLevelFailDialogue ();
	}

	void ShowWarning(){
		// While the flag is set, repeated calls start no second blink loop or beep timer;
		// CancelWarning clears it.
		if (!GameConstants.isShowingWarning) {
			GameConstants.isShowingWarning = true;
			SoundManager.instance.PlayWarningBeepSound (true);
			// Started by string name, because only coroutines started that way can be stopped by
			// name.
			StartCoroutine ("DisplayWarning");
			// The beep turns off after ten seconds even if the warning is still on, while the
			// blinking goes on.
			StartCoroutine (OffBeepSound ());
		}
	}

	void CancelWarning(){
		GameConstants.isShowingWarning = false;
		SoundManager.instance.PlayWarningBeepSound (false);
		// Stops the blink loop by name, so a warning shown again at once starts a single loop.
		StopCoroutine ("DisplayWarning");

		// Puts the robot texture back in case the stop came between the two swaps and left the
		// death texture showing.
		SetTexture (robotTextures [GameConstants.currentRobot]);
	}

	/// <summary>
	/// Each pass shows the death texture for 0.75 s and then the robot texture for 0.75 s, so one
	/// blink cycle is 1.5 s, and then it starts a new named copy of itself. The flag is checked
	/// only when a pass starts.
	/// </summary>
	IEnumerator DisplayWarning(){
		if (GameConstants.isShowingWarning) {
			yield return new WaitForSeconds (0.75f);
			SetTexture (robotDeathTexture);
			yield return new WaitForSeconds (0.75f);
			SetTexture (robotTextures [GameConstants.currentRobot]);
			StartCoroutine ("DisplayWarning");
		}
	}

	IEnumerator OffBeepSound(){
		yield return new WaitForSeconds (10.0f);

		SoundManager.instance.PlayWarningBeepSound (false);
	}

	void SetTexture (Texture robotTexture)
	{
		robotMaterial.mainTexture = robotTexture;
	}

	void OnFlyPressed ()
	{
		// PlayerState is read before the toggle to choose between start and stop, and again after
		// it, so the UI shows the state the controller actually reached.
		if (!playerController.PlayerState ()) {
			playerController.StartFlying ();
			SetFlying (playerController.PlayerState ());
		} else {
			playerController.StopFlying ();
			SetFlying (playerController.PlayerState ());
		}
	}

	/// <summary>
	/// Flips doFly after 0.1 s and then syncs the fly button with the controller.
	/// </summary>
	IEnumerator flyHandler ()
	{
		yield return new WaitForSeconds (0.1f);
		playerController.doFly = !playerController.doFly;
		SetFlying (playerController.PlayerState ());
	}

	/// <summary>
	/// Limits the player camera's vertical angle to the range the minigun handler sends.
	/// </summary>
	void SetYAxis (int minY, int maxY)
	{
		playerCamera.minAngleY = minY;
		playerCamera.maxAngleY = maxY;
	}
	
	void OnFirePressed (bool check)
	{
		miniGunFireHandler.fireButton_State (check);
	}

	void OnPickUpPressed ()
	{
		playerController.PickUpPerson ();
	}

	void OnSetPosition ()
	{
		if (!LevelHandler.instance.levelModel.isFightingLevel) {
			myPlayer.transform.position = pickingUpPosition.position;
			myPlayer.transform.rotation = pickingUpPosition.rotation;
		} else {
			punchingCharacter.transform.position = pickingUpPosition.position;
			punchingCharacter.transform.rotation = pickingUpPosition.rotation;
		}
	}

	void OnEquipWeaponPressed ()
	{
		// doCombat is flipped now and flipped back 0.1 s later. If a second press comes within
		// that window, e.g. false→true, then true→false at 0.05 s, the pending flips give true at
		// 0.1 s and false at 0.15 s, so the value ends where it started.
		playerController.doCombat = !playerController.doCombat;
		StartCoroutine ("equipWeaponHandler");
	}

	IEnumerator equipWeaponHandler ()
	{
		yield return new WaitForSeconds (0.1f);
		playerController.doCombat = !playerController.doCombat;
	}

	void OnRocketFirePressed ()
	{
		rocketLauncherHandler.rocketLauncher_Clicked ();
	}

	void SetRocketButton (bool check)
	{
		gpUiManager.setRocketLauncherButton (check);
	}

	void ConsumePlayerHealth (float damage)
	{
		playerControllerExtension.ApplyDamage (damage);
	}

	void NormalizedHealthLeft (float healthLeft)
	{
		gpUiManager.UpdateHealthBar (healthLeft);
	}

	void GunBulletsFired (GameObject enemy)
	{
		// A minigun hit deals a random 3 to 7 damage, because the int overload of Random.Range
		// excludes its upper bound.
		enemy.GetComponent<CharacterDamage> ().ApplyDamage (Random.Range (3, 8), Vector3.zero, Vector3.zero, myPlayer.transform, true, false, null, 0.0f);
	}

	void RocketFired (GameObject enemy, HomingMissile_Launcher referenceObject)
	{
		// The missile is destroyed before its target takes a fixed 200 damage.
		referenceObject.DestroyGameobject ();
		enemy.GetComponent<CharacterDamage> ().ApplyDamage (200.0f, Vector3.zero, Vector3.zero, myPlayer.transform, true, false, null, 0.0f);
	}

	void SetLevelType (int type)
	{
		// Kept for EnemyKilled, where type 3 sends a completed count to a heist handler.
		currentLevelType = type;

		gpUiManager.SetLevelType (type);
	}

	void SetLevelObjectiveText (string objectiveText)
	{
		gpUiManager.ShowObjectiveDialogue (objectiveText);
	}

	void ShowControls (GameObject dialogueReference)
	{
		gpUiManager.ShowControls (dialogueReference);
	}

	void ShowWeaponary ()
	{
		playerControllerExtension.ShowWeaponary ();
	}

	void SetStartPosition (Transform startPosition)
	{

		// Non-fighting levels place the flying player and turn on its camera. Fighting levels
		// place the punching character and swap playerCam for the third-person camera.
		if (!LevelHandler.instance.levelModel.isFightingLevel) {
			myPlayer.transform.position = startPosition.position;
			myPlayer.transform.rotation = startPosition.rotation;
			playerCam.SetActive (true);
		} else {
			punchingCharacter.transform.position = startPosition.position;
			punchingCharacter.transform.rotation = startPosition.rotation;
			playerCam.SetActive (false);
			thirdPersonCamera.SetActive (true);
		}
	}

	void SetPickUpPosition (Transform pickingPosition)
	{
		pickingUpPosition = pickingPosition;
	}

	void OnPickingPosition ()
	{
		// Snaps the active character to the stored picking position; on non-fighting levels the
		// fly button is then synced with the controller.
		gpUiManager.ManagePickUp ();
		
		if (!LevelHandler.instance.levelModel.isFightingLevel) {
			myPlayer.transform.position = pickingUpPosition.position;
			myPlayer.transform.rotation = pickingUpPosition.rotation;
			SetFlying (playerController.PlayerState ());
		} else {
			punchingCharacter.transform.position = pickingUpPosition.position;
			punchingCharacter.transform.rotation = pickingUpPosition.rotation;
		}
	}

	void OnDropingPosition ()
	{
		// Levels 14 and 16 have their own trio handlers, and every other level uses warDogs, which
		// EnemyKilled uses for level 15.
		if (GameConstants.currentLevel == 14) {
			criminalOnLoose.ShowCriminals ();
		} else if (GameConstants.currentLevel == 16) {
			killingSpree.ShowCriminals ();
		} else {
			warDogs.ShowCriminals ();
		}
	}

	void HasPickedUpPerson ()
	{
		gpUiManager.HasPickedUp ();
	}

	void SwitchPersons ()
	{
		personSwitchingHandler.SwitchPersons ();
	}

	void DisableJoyStick ()
	{
		if (!LevelHandler.instance.levelModel.isFightingLevel) {
			// Zeroing both input axes stops the player's movement; fighting levels are left as
			// they are.
			playerController.h = 0.0f;
			playerController.v = 0.0f;
		}
	}

	void ShowLevelObjective ()
	{
		levelHandler.SetObjectiveText ();
	}

	void LevelCompleteHandler ()
	{
		// Resets the time scale, which EnemyKilled lowers to 0.3 before it invokes this method.
		Time.timeScale = 1.0f;
		gpUiManager.ShowLevelCompleteDialogue ();
	}

	void TutuorialEnd ()
	{
		gpUiManager.TutuorialEnd ();
	}

	void SetEnemiesToKill (int enemyCount)
	{
		// Redraws the bar at once with the new total. The killed count is not reset here.
		totalEnemiesToKill = enemyCount;

		StartCoroutine (UpdateEnemyBar (0.0f));
	}

	void EnemyKilled ()
	{
		enemiesKilledSoFar++;

		// Levels up to TotalLevels (16) are objective levels; higher numbers take the robot-fight
		// branch.
		if (GameConstants.currentLevel <= GameConstants.TotalLevels) {
			StartCoroutine (UpdateEnemyBar (0.0f));

			// The check uses equality, so kills past the total do not trigger completion again.
			if (enemiesKilledSoFar == totalEnemiesToKill) {
				// On heist levels a full count reveals that level's picking position; levels 8 and
				// 9 both use the police heist handler.
				if (currentLevelType == 3) {
					// Hiest Handling Logic
					if (GameConstants.currentLevel == 8) {
						policeHiestHandler.ShowPickingPosition ();
					} else if (GameConstants.currentLevel == 9) {
						policeHiestHandler.ShowPickingPosition ();
					} else if (GameConstants.currentLevel == 10) {
						museumHiestHandler.ShowPickingPosition ();
					} else if (GameConstants.currentLevel == 12) {
						streetTerrorHiestHandler.ShowPickingPosition ();
					} else if (GameConstants.currentLevel == 13) {
						roofTopHiestHandler.ShowPickingPosition ();
					} else if (GameConstants.currentLevel == 14) {
						criminalOnLoose.ShowPickingPosition ();
					} else if (GameConstants.currentLevel == 15) {
						warDogs.ShowPickingPosition ();
					} else if (GameConstants.currentLevel == 16) {
						killingSpree.ShowPickingPosition ();
					}
				} else {
					// Other level types slow time to 0.3 and call LevelCompleteHandler after 1.3
					// s. Invoke counts in scaled time, so this is about 1.3 / 0.3 ≈ 4.3 s of real
					// time.
					Time.timeScale = 0.3f;
					Invoke ("LevelCompleteHandler", 1.3f);
				}

			}
		} else {
			//robot fight
			if (enemiesKilledSoFar == totalEnemiesToKill) {
				// Resetting lets the next wave's total from RobotBattleHandler count up from zero;
				// every kill, whether or not it ends the wave, adds 10 health.
				enemiesKilledSoFar = 0;
				//RESET NUMBER TO 0
				playerControllerExtension.AddHealth (10.0f);

				// Levels 17 to 19 each have a handler, and any other robot-fight level goes to the
				// scientific experiment handler.
				if (GameConstants.currentLevel == 17) {
					robotBattleHandler.ManageEnemies ();
				} else if (GameConstants.currentLevel == 18) {
					prisonEscapeHandler.ManageEnemies ();
				} else if (GameConstants.currentLevel == 19) {
					gangChaosHandler.ManageEnemies ();
				} else {
					scientificExperimentHandler.ManageEnemies ();
				}
			} else {
				playerControllerExtension.AddHealth (10.0f);
			}
		}
	}

	/// <summary>
	/// The counts are read only after the wait, so the bar shows the values at that moment, for
	/// example 3 killed of 5 gives "3/5".
	/// </summary>
	IEnumerator UpdateEnemyBar (float wait)
	{
		yield return new WaitForSeconds (wait);

		gpUiManager.UpdateEnemyBar (enemiesKilledSoFar + "/" + totalEnemiesToKill);
	}

	void OnNextPressed ()
	{
		// Next and restart do the same here: show loading, unload unused assets and load the
		// Loading scene.
		gpUiManager.ShowLoading ();			
		Resources.UnloadUnusedAssets ();

		SceneManager.LoadScene ("Loading");
	}

	void OnRestartPressed ()
	{
		gpUiManager.ShowLoading ();			
		Resources.UnloadUnusedAssets ();

		SceneManager.LoadScene ("Loading");
	}

	void StopRobotFlying ()
	{
		// Only non-fighting levels have the flying controller to stop.
		if (!LevelHandler.instance.levelModel.isFightingLevel) {
			playerController.StopFlying ();
		}
	}

	void SetFlying (bool value)
	{
		gpUiManager.SetFlying (value);
	}

	void SetGamePaused (bool value)
	{
		gpUiManager.SetGamePaused (value);
	}

	/// <summary>
	/// HeroCtrl raises this when flying stops, so the fly button is synced with the controller
	/// again.
	/// </summary>
	void RobotFlyingStopped ()
	{
		SetFlying (playerController.PlayerState ());
	}

	void OnExitPickingPosition ()
	{
		// Hides the person carried in hand before the controller returns to normal mode.
		personSwitchingHandler.HidePersonInHand ();
		playerController.GotoNormalMode ();
	}

	void OnLandingEffect ()
	{
		Debug.Log ("ShakingCam");
		dustParticles.SetActive (true);
		// A landing shows dust for 0.5 s and shakes the camera at intensity 0.2; camObj is set in
		// Awake only for non-fighting levels.
		camObj.shakeIntensity = 0.2f;
		camObj.DoShake ();
		StartCoroutine (HideParticles ());
	}

	IEnumerator HideParticles ()
	{
		yield return new WaitForSeconds (0.5f);
		dustParticles.SetActive (false);
	}
}
