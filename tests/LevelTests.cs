/*
 * Drives levels in MainScene frame by frame on top of the shared test base. PlayLevel loads a
 * level. Until steps to an absolute Time.time, while Host.Run takes a length of time from now.
 * Play also runs the scenario cutscene and presses OK on the objective, which leaves the player at
 * the controls. Each test then reads HUD, sound, GameConstants and component state at chosen
 * moments to pin down one part of play: the level's start timeline, the cutscene endings, the
 * control set for each level type, timer and stamina rates, both weapons, kills and the pause
 * menu.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// Steps 0.05 s frames until the clock reaches the given absolute time, so it may overshoot by
	/// up to one frame and does nothing if that time has passed. The tests pair Until(x - 0.1) with
	/// Until(x + 0.1) so an event due at x falls between the two checks. For example, 1.9 and 2.1
	/// bracket the criminal count appearing at 2 s.
	/// </summary>
	static void Until(float time)
	{
		while (Time.time < time) Host.Step(0.05f);
	}

	/// <summary>
	/// Level with its objective accepted: robot 0, and the controls shown.
	/// </summary>
	static void Play(int level)
	{
		PlayLevel(level);
		ToControls();
	}

	/// <summary>
	/// Looked up through GameManager on each use, so it reaches the GamePlayManager of whichever
	/// MainScene is loaded now.
	/// </summary>
	static GamePlayManager Gp { get { return Game.gpManager.GetComponent<GamePlayManager>(); } }

	/// <summary>Steps until the launcher's rocket appears, 1 s after the press.</summary>
	static GameObject NextRocket()
	{
		// The press time is taken before stepping, so the range check accepts only a rocket that
		// appears twenty 0.05 s frames after the press, give or take float error.
		float pressed = Time.time;
		GameObject rocket;
		while ((rocket = GameObject.FindWithTag("Rocket")) == null) Host.Step(0.05f);
		Assert.InRange(Time.time - pressed, 0.99f, 1.01f);
		return rocket;
	}

	[Fact]
	public void LevelStartTurnsTheLevelOnAndRunsItsTimeline()
	{
		// Level 1 played with robot 3, so robot texture 3 must be on the shared material. The
		// times below are absolute because the base constructor resets the clock.
		PlayLevel(1, 3);
		var hero = Game.character.GetComponent<HeroControllerExtension>();
		var model = Game.levelHandler.transform.GetChild(1).GetComponent<LevelModel>();
		foreach (var on in new[] { Game.Environment, Game.levelHandler, Game.npcManager, Game.gpUiManager, Game.gpManager, Game.mainCam, Game.character })
			Assert.True(on.activeSelf);
		Assert.False(Game.punchingCharacter.activeSelf);
		Assert.Same(Gp.robotTextures[3], Gp.robotMaterial.mainTexture);
		Assert.Same(model, LevelHandler.instance.levelModel);
		// Timeline of level 1: the criminal count goes from empty to "0/2" at 2 s, the loading
		// cover leaves at 6 s, and the weapons and level model appear with cutScene9 music at 9 s.
		Until(1.9f);
		Assert.Equal("", Hud.criminalCount.text);
		Until(2.1f);
		Assert.Equal("0/2", Hud.criminalCount.text);
		Until(5.9f);
		Assert.True(Hud.realLoading.activeSelf);
		Until(6.1f);
		Assert.False(Hud.realLoading.activeSelf);
		Until(8.9f);
		Assert.False(hero.miniGun.activeSelf || hero.rocketLauncher.activeSelf || model.gameObject.activeSelf);
		Until(9.1f);
		Assert.True(hero.miniGun.activeSelf && hero.rocketLauncher.activeSelf && model.gameObject.activeSelf);
		Assert.Same(Sound.cutScene9, Sound.musicSource.clip);
		// The hero waits at the origin until 11 s, then jumps to the level model's start point
		// with a full timer.
		Until(10.9f);
		Assert.Equal(Vector3.zero, Game.character.transform.position);
		Until(11.1f);
		Assert.Equal(model.startPosition.position, Game.character.transform.position);
		Assert.Equal(1f, Hud.timerFiller.fillAmount);

		// Level 9 is the third-person type: the punching character and third-person camera replace
		// the robot and the main camera.
		PlayLevel(9);
		Assert.True(Game.thirdPersonCamera.activeSelf && Game.punchingCharacter.activeSelf);
		Assert.False(Game.mainCam.activeSelf || Game.character.activeSelf);
	}

	[Fact]
	public void ObjectiveFollowsTheCutsceneAndOkGivesTheControls()
	{
		// Level 7 runs the accident scenario. Its cutscene camera and cutScene5 music last until
		// about 12 s.
		PlayLevel(7);
		Until(11.9f);
		var accident = GameObject.Find("Accident").GetComponent<AccidentHandler>();
		Assert.True(accident.cutSceneCam.activeSelf);
		Assert.Same(Sound.cutScene5, Sound.musicSource.clip);
		Assert.False(Hud.objectiveDialogue.activeSelf);
		// When the cutscene ends, the dialog plays its sound and shows the rescue text, the
		// cutscene camera gives way to the picking spot, and the music clip is cleared.
		Until(12.2f);
		var objective = Hud.objectiveDialogue.GetComponent<ObjectiveDialogueHandler>();
		Assert.True(Hud.objectiveDialogue.activeSelf);
		Assert.Equal("Rescue the injured person", objective.objectiveTextField.text);
		Assert.Contains(Sound.dialogueBoxSound, Sound.fxSource.oneShots);
		Assert.False(accident.cutSceneCam.activeSelf);
		Assert.True(accident.pickingSpot.activeSelf);
		Assert.Null(Sound.musicSource.clip);

		// OK opens the common controls and the rescue set, using rescueControls[1] and not [0]. It
		// starts gameplay music, and from then on the timer drains.
		objective.OkButtonClicked();
		Assert.Contains(Sound.buttonClickSound, Sound.fxSource.oneShots);
		Assert.False(Hud.objectiveDialogue.activeSelf);
		Assert.True(Hud.commonControls[0].activeSelf && Hud.rescueControls[1].activeSelf && Hud.map.activeSelf);
		Assert.False(Hud.rescueControls[0].activeSelf);
		Assert.Same(Sound.gpMusic, Sound.musicSource.clip);
		Host.Run(1);
		Assert.True(Hud.timerFiller.fillAmount < 1);
	}

	/// <summary>
	/// Several of these calls share one test, and Time.time keeps running across reloads, so start
	/// is captured first and end is measured from it. For example, a call at 0 with end 12.05
	/// checks at 11.95 and again at 12.15.
	/// </summary>
	static void Cutscene(int level, Func<SoundManager, AudioClip> music, float end)
	{
		float start = Time.time;
		PlayLevel(level);
		Until(start + end - 0.1f);
		Assert.Same(music(Sound), Sound.musicSource.clip);
		Assert.False(Hud.objectiveDialogue.activeSelf);
		Until(start + end + 0.1f);
		Assert.True(Hud.objectiveDialogue.activeSelf);
		Assert.Null(Sound.musicSource.clip);
	}

	/// <summary>
	/// Levels 11, 9, 14 and 1 belong to the ambulance, beating, trios and heist scenarios. The
	/// heist cutscene lasts longer, and when it ends the dummy criminals are swapped for the real
	/// ones.
	/// </summary>
	[Fact]
	public void ScenarioHandlersShowTheObjectiveWhenTheirCutsceneEnds()
	{
		Cutscene(11, s => s.cutScene1, 12.05f);
		Assert.True(GameObject.Find("Ambulance").GetComponent<AmbulanceHandler>().pickingSpot.activeSelf);
		Cutscene(9, s => s.cutScene4, 12.05f);
		Assert.True(GameObject.Find("BeatingInnocent").GetComponent<BeatingInnocenthandler>().pickingSpot.activeSelf);
		Cutscene(14, s => s.cutScene9, 12f);
		Assert.False(GameObject.Find("Trios").GetComponent<TriosLevelHandler>().cutSceneCam.activeSelf);
		Cutscene(1, s => s.cutScene9, 13.5f);
		var hiest = GameObject.Find("Hiest").GetComponent<HiestHandler>();
		Assert.True(hiest.realCriminals.activeSelf);
		Assert.False(hiest.dummyCriminals.activeSelf);
	}

	[Fact]
	public void ObjectiveOkShowsTheControlsOfTheLevelType()
	{
		// Level 1 uses shooting set 2 with the left gun. Level 8 uses the same set without the
		// left gun.
		Play(1);
		Assert.True(Hud.shootingControls[2].activeSelf && Hud.left_gun.activeSelf);
		Assert.False(Hud.shootingControls[0].activeSelf || Hud.shootingControls[1].activeSelf || Hud.rescueControls[1].activeSelf);

		Play(8);
		Assert.True(Hud.shootingControls[2].activeSelf);
		Assert.False(Hud.left_gun.activeSelf || Hud.rescueControls[1].activeSelf);

		// Level 9's image is switched off before OK, to show that OK is what enables it with the
		// third-person controls. Of the common controls, only 3 and 4 stay on.
		PlayLevel(9);
		Hud.images[0].GetComponent<UnityEngine.UI.Image>().enabled = false;
		ToControls();
		Assert.True(Hud.thirdPersonControls[0].activeSelf && Hud.images[0].GetComponent<UnityEngine.UI.Image>().enabled);
		Assert.True(Hud.commonControls[3].activeSelf && Hud.commonControls[4].activeSelf);
		foreach (int i in new[] { 0, 1, 2, 5 }) Assert.False(Hud.commonControls[i].activeSelf);
		Assert.False(Hud.shootingControls[2].activeSelf);

		// Levels above 16 use shooting set 3.
		Play(17);
		Assert.True(Hud.shootingControls[3].activeSelf && Hud.commonControls[3].activeSelf);
		Assert.False(Hud.shootingControls[2].activeSelf || Hud.commonControls[4].activeSelf);
	}

	[Fact]
	public void TimerDrainsToAFailAndStaminaFollowsFlight()
	{
		// After 1 s the timer reads 0.99, so it drains 1% per second and empties after 100 s.
		// Flying 2 s leaves 0.9 of stamina, a drain of 5% per second. Half a second after landing
		// it reads 0.95, a refill of 10% per second, capped at 1.
		Play(1);
		Host.Run(1);
		Assert.Equal(0.99f, Hud.timerFiller.fillAmount, 3);
		Hud.flyButtonPressed();
		Host.Run(2);
		Assert.Equal(0.9f, Hud.staminaFiller.fillAmount, 3);
		Hud.flyButtonPressed();
		Host.Run(0.5f);
		Assert.Equal(0.95f, Hud.staminaFiller.fillAmount, 3);
		Host.Run(1);
		Assert.Equal(1f, Hud.staminaFiller.fillAmount);

		// The elapsed times total 99.5 s with no fail. One more second empties the timer and opens
		// the fail dialog, and 2.1 s later only the first reason, the one for time, is showing.
		Host.Run(95);
		Assert.False(Hud.levelFailDialogue.activeSelf);
		Host.Run(1);
		Assert.Equal(0f, Hud.timerFiller.fillAmount);
		Assert.True(Hud.levelFailDialogue.activeSelf);
		Host.Run(2.1f);
		Assert.True(Hud.reasonsOfLevelFail[0].activeSelf);
		Assert.False(Hud.reasonsOfLevelFail[1].activeSelf);
	}

	[Fact]
	public void TimerHalvesFromLevel14AndWithDoubleTimeAndStopsAbove16()
	{
		// From level 14, 1 s leaves 0.995, half of level 1's rate. With doubleTime set it leaves
		// 0.9975, half again. Level 17's timer does not drain at all.
		Play(14);
		Host.Run(1);
		Assert.Equal(0.995f, Hud.timerFiller.fillAmount, 4);

		PlayerPrefs.SetInt(MyPlayerPrefs.doubleTime, 1);
		Play(14);
		Host.Run(1);
		Assert.Equal(0.9975f, Hud.timerFiller.fillAmount, 4);

		Play(17);
		Host.Run(1);
		Assert.Equal(1f, Hud.timerFiller.fillAmount);
	}

	[Fact]
	public void StaminaAtZeroLandsTheRobotAndDoubleStaminaHalvesItsDrain()
	{
		// With doubleStamina set, 20 s of flight leaves 0.5, a drain of 2.5% per second. At about
		// 40 s stamina reaches zero, so the robot lands by itself, raises dust, and starts to
		// refill.
		PlayerPrefs.SetInt(MyPlayerPrefs.doubleStamina, 1);
		Play(1);
		var hero = Game.character.GetComponent<HeroCtrl>();
		Hud.flyButtonPressed();
		Host.Run(20);
		Assert.Equal(0.5f, Hud.staminaFiller.fillAmount, 2);
		Assert.True(hero.PlayerState());
		Host.Run(20.1f);
		Assert.False(hero.PlayerState());
		Assert.True(Gp.dustParticles.activeSelf);
		Host.Run(1);
		Assert.True(Hud.staminaFiller.fillAmount > 0);
	}

	[Fact]
	public void FlyButtonTogglesFlightAndLandingRaisesDust()
	{
		Play(1);
		var hero = Game.character.GetComponent<HeroCtrl>();
		var particles = Game.character.GetComponent<HeroControllerExtension>().flyParticles[0];
		var cam = Game.mainCam.GetComponent<ShakeCamera>();
		// The fly button toggles. The first press sets the flying flag, the hero's flying state
		// and the fly particles.
		Hud.flyButtonPressed();
		Assert.True(GameConstants.flying_check && hero.PlayerState() && particles.activeSelf);
		Host.Run(1);
		Assert.Equal(0.95f, Hud.staminaFiller.fillAmount, 3);

		// Landing clears all three and starts a 0.2 camera shake. The dust lasts between 0.45 and
		// 0.55 s.
		Hud.flyButtonPressed();
		Assert.False(GameConstants.flying_check || hero.PlayerState() || particles.activeSelf);
		Assert.True(Gp.dustParticles.activeSelf && cam.isShakeRunning);
		Assert.Equal(0.2f, cam.shakeIntensity);
		Host.Run(0.45f);
		Assert.True(Gp.dustParticles.activeSelf);
		Host.Run(0.1f);
		Assert.False(Gp.dustParticles.activeSelf);

		// doCombat stays set for less than 0.15 s.
		Hud.equipWeaponButtonPressed();
		Assert.True(hero.doCombat);
		Host.Run(0.15f);
		Assert.False(hero.doCombat);
	}

	[Fact]
	public void MinigunLocksOnAnEnemyOnItsLineAndLetsGoOffIt()
	{
		Play(1);
		var gun = Gp.miniGunFireHandler;
		var barrel = gun.gun_object.GetComponent<Animation>();
		var enemy = GameObject.Find("Criminal0");
		var health = enemy.GetComponent<CharacterDamage>();
		// Criminal0 is placed straight ahead at z 5. In the next frame the barrel spins and the
		// scanner starts. The lock comes between 0.45 and 0.6 s after placement, and until then no
		// damage is done.
		enemy.transform.position = new Vector3(0, 0, 5);
		Host.Step(0.05f);
		Assert.True(barrel.isPlaying && gun.scanner.activeSelf);
		Host.Run(0.4f);
		Assert.False(gun.redCrossHair.activeSelf || gun.targetLocked.activeSelf);
		Assert.Equal(100, health.hitPoints);

		Host.Run(0.15f);
		Assert.True(gun.targetLocked.activeSelf && gun.redCrossHair.activeSelf && gun.cam.isShakeRunning);
		Assert.False(gun.scanner.activeSelf || gun.greenCrossHair.activeSelf);
		Assert.Equal(0.03f, gun.cam.shakeIntensity);
		Assert.Same(Sound.miniGunFiredSound, Sound.fxSource.clip);
		// While locked, each 0.05 s frame takes 3 to 7 hit points and throws out shells.
		for (int i = 0; i < 6; i++)
		{
			float before = health.hitPoints;
			Host.Step(0.05f);
			Assert.InRange(before - health.hitPoints, 3, 7);
		}
		Assert.NotNull(GameObject.Find("EmptyShell(Clone)"));

		// Off the line at (20, 0, 30), the lock drops at once: green crosshair, barrel stopped,
		// firing off and the sound cleared. Moving the criminal back only restarts the scan, so
		// hit points stay where they were.
		enemy.transform.position = new Vector3(20, 0, 30);
		float hp = health.hitPoints;
		Host.Step(0.05f);
		Assert.True(gun.greenCrossHair.activeSelf);
		Assert.False(gun.redCrossHair.activeSelf || gun.targetLocked.activeSelf || barrel.isPlaying || gun.firing);
		Assert.Null(Sound.fxSource.clip);
		enemy.transform.position = new Vector3(0, 0, 5);
		Host.Step(0.05f);
		Assert.True(gun.scanner.activeSelf);
		Assert.False(gun.redCrossHair.activeSelf);
		Assert.Equal(hp, health.hitPoints);
	}

	[Fact]
	public void RocketLauncherFiresRocketsThatHitEnemiesForTwoHundred()
	{
		Play(1);
		// The spawn point is moved to a known place so the new rocket's position can be compared.
		// Both criminals get 500 hit points so that a 200 hit leaves 300 and kills neither.
		var spawn = GameObject.FindWithTag("Launcher").GetComponent<LauncherMechanics_Handler>().rocketSpawn_Point.transform;
		spawn.position = new Vector3(1, 2, 3);
		var a = GameObject.Find("Criminal0");
		var b = GameObject.Find("Criminal1");
		a.GetComponent<CharacterDamage>().hitPoints = b.GetComponent<CharacterDamage>().hitPoints = 500;
		Hud.rocketFireButtonPressed();
		Assert.False(Hud.rocketLauncherButton.interactable);
		Assert.Single(Sound.fxSource.oneShots, Sound.rocketFiredSound);
		var rocket = NextRocket();
		Assert.Equal(spawn.position, rocket.transform.position);
		// A collision with Criminal1 removes 200, destroys the rocket in the same call and leaves
		// an explosion.
		rocket.SendMessage("OnCollisionEnter", new Collision(b.GetComponent<Collider>()));
		Assert.Equal(300, b.GetComponent<CharacterDamage>().hitPoints);
		Assert.True(rocket == null);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));

		// 9.1 s plus the 1 s wait for the first rocket passes the 10 s cooldown.
		Host.Run(9.1f);
		Hud.rocketFireButtonPressed();
		rocket = NextRocket();
		Host.Step(0.05f);
		// Criminal1 is moved onto the launcher and killed, so after one frame the homing rocket's
		// closest target is Criminal0.
		b.transform.position = GameObject.FindWithTag("Launcher").transform.position;
		b.GetComponent<CharacterDamage>().hitPoints = 100;
		Kill(b);
		Host.Step(0.05f);
		Assert.Same(a, rocket.GetComponent<HomingMissile_Launcher>().closestTarget);
		// A hit through the trigger on Criminal0's child also removes 200, hides the mesh and
		// plays the blast. The rocket object is destroyed between 0.95 and 1.05 s later.
		Enter(a.transform.GetChild(0).gameObject, rocket);
		Assert.Equal(300, a.GetComponent<CharacterDamage>().hitPoints);
		Assert.False(rocket.GetComponent<MeshRenderer>().enabled);
		Assert.Contains(Sound.blastSound, Sound.fxSource.oneShots);
		Host.Run(0.95f);
		Assert.False(rocket == null);
		Host.Run(0.1f);
		Assert.True(rocket == null);
	}

	[Fact]
	public void RocketButtonComesBackAfterTenSeconds()
	{
		Play(1);
		Hud.rocketFireButtonPressed();
		// The button stays off at 9.9 s and is back by 10.05 s. A second press plays the fire
		// sound again.
		Host.Run(9.9f);
		Assert.False(Hud.rocketLauncherButton.interactable);
		Host.Run(0.15f);
		Assert.True(Hud.rocketLauncherButton.interactable);
		Hud.rocketFireButtonPressed();
		Assert.Equal(2, Sound.fxSource.oneShots.FindAll(c => c == Sound.rocketFiredSound).Count);
	}

	[Fact]
	public void KillsFillTheBarAndTheLastFinishesInSlowMotion()
	{
		Play(1);
		// Each kill updates the count in the next frame. The last kill slows time to 0.3, and the
		// complete dialog comes between 4.1 and 4.4 s of Host.Run, when the time scale returns to
		// 1.
		Kill(GameObject.Find("Criminal0"));
		Host.Step(0.05f);
		Assert.Equal("1/2", Hud.criminalCount.text);
		Kill(GameObject.Find("Criminal1"));
		Host.Step(0.05f);
		Assert.Equal("2/2", Hud.criminalCount.text);
		Assert.Equal(0.3f, Time.timeScale);
		Host.Run(4.1f);
		Assert.False(Hud.levelCompleteDialogue.activeSelf);
		Host.Run(0.3f);
		Assert.True(Hud.levelCompleteDialogue.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// In level 8 the heist takes over: killing both criminals shows the picking position
		// instead, with no slow motion and no complete dialog.
		Play(8);
		var hiest = GameObject.Find("Hiest").GetComponent<HiestHandler>();
		Kill(GameObject.Find("Criminal0"));
		Kill(GameObject.Find("Criminal1"));
		Assert.True(hiest.pickingPosition.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Host.Run(5);
		Assert.False(Hud.levelCompleteDialogue.activeSelf);
	}

	[Fact]
	public void PauseFreezesTheLevelAndItsButtonsResumeRestartOrGoHome()
	{
		Play(1);
		var joystick = Hud.thirdPersonJoystick.GetComponent<InvectorJoystick>();
		// The joystick is pushed and Criminal0 attacks six times, which starts the warning beep on
		// the fx source.
		joystick.horizontal = 1;
		var attacker = GameObject.Find("Criminal0").GetComponent<NPCAttack>();
		for (int i = 0; i < 6; i++) attacker.Attack();
		Assert.Same(Sound.warningBeepSound, Sound.fxSource.clip);

		// Pause stops and zeroes the joystick, clears the beep, asks for a rewarded video and sets
		// the time scale to 0.00001, so the timer shows no change over 1 s.
		Hud.ShowPauseDialogue();
		Assert.True(joystick.stopMovement && Hud.pauseDialogue.activeSelf);
		Assert.Equal(0f, joystick.horizontal);
		Assert.Null(Sound.fxSource.clip);
		Assert.Equal("ShowRewardedVideo", Ads.shown[Ads.shown.Count - 1]);
		Assert.Equal(0.00001f, Time.timeScale);
		float timer = Hud.timerFiller.fillAmount;
		Host.Run(1);
		Assert.Equal(timer, Hud.timerFiller.fillAmount);

		var pause = Hud.pauseDialogue.GetComponent<PauseHandler>();
		pause.ResumeClicked();
		Assert.False(joystick.stopMovement || Hud.pauseDialogue.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Host.Run(1);
		Assert.True(Hud.timerFiller.fillAmount < timer);

		// Restart asks for an interstitial and reloads MainScene on the same level within 0.15 s.
		// Home goes to the main menu with the robot hidden.
		Hud.ShowPauseDialogue();
		pause.RestartClicked();
		Assert.Equal("ShowInterstitial", Ads.shown[Ads.shown.Count - 1]);
		Host.Run(0.15f);
		Assert.Equal("MainScene", Host.sceneName);
		Assert.True(Game.character.activeSelf);
		Assert.Same(Game.levelHandler.transform.GetChild(1).GetComponent<LevelModel>(), LevelHandler.instance.levelModel);

		Hud.ShowPauseDialogue();
		Hud.pauseDialogue.GetComponent<PauseHandler>().HomeClicked();
		Host.Run(0.15f);
		Assert.True(Game.mainMenu.activeSelf);
		Assert.False(Game.character.activeSelf);
	}
}
