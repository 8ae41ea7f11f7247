/*
 * Drives whole game levels through the test host and checks missions end to end: rescue pick-ups,
 * criminal drops, tutorial rewards, robot damage and death, time-outs, end-of-level buttons, robot
 * battle waves, fist fights, the shield, unlock rules and a few sample and effect scenes. Each
 * test loads a level with PlayLevel, usually hands over control with ToControls, then acts through
 * HUD button handlers, trigger entries, enemy attacks and kills. Host.Run and Host.Step advance
 * game time so that delayed dialogues, sounds and effects can be checked just before and just
 * after their moment. Player prefs and GameConstants statics carry over between PlayLevel calls
 * inside one test, and several tests rely on that.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using UnityStandardAssets.Effects;
using Xunit;

public class MissionTests : GameTest
{
	/// <summary>
	/// Each property below looks its object up again on every access, so it always reflects the
	/// level loaded most recently and not the one in place when the test began.
	/// </summary>
	static GameObject Robot { get { return Game.character; } }
	static HeroCtrl Ctrl { get { return Robot.GetComponent<HeroCtrl>(); } }
	static HeroControllerExtension Hero { get { return Robot.GetComponent<HeroControllerExtension>(); } }
	static GamePlayManager Gp { get { return Game.gpManager.GetComponent<GamePlayManager>(); } }
	static PersonSwitchingHandler Persons { get { return GameObject.Find("PersonSwitching").GetComponent<PersonSwitchingHandler>(); } }
	static AudioSource Fx { get { return Sound.fxSource; } }
	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so the array shrinks as enemies are
	/// removed and Enemies[0] is whichever enemy is still found at that moment.
	/// </summary>
	static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("Enemy"); } }

	/// <summary>An enemy of the level attacks the robot with the given damage.</summary>
	static void Hit(float damage)
	{
		// The first enemy found does the attacking, so this throws when no tagged enemy is left in
		// the level.
		var attack = Enemies[0].GetComponent<NPCAttack>();
		attack.damage = damage;
		attack.Attack();
	}

	/// <summary>
	/// Uses one snapshot of Enemies taken at the start of the loop, so enemies that appear during
	/// the kills are not killed.
	/// </summary>
	static void KillAll()
	{
		foreach (var enemy in Enemies) Kill(enemy);
	}

	static void On(params GameObject[] objects)
	{
		foreach (var o in objects) o.SetActive(true);
	}

	[Fact]
	public void RescuePicksUpThePersonAndCompletesAtTheFinalSpot()
	{
		// Level 11 is a rescue level; the joystick push and fly press below let the test check
		// that entering the pick-up spot clears that input.
		PlayLevel(11);
		ToControls();
		var spot = GameObject.Find("PickUpSpot");
		var pick = spot.GetComponent<PickUpHandler>();
		On(pick.mapPoint, Hud.arm_shield, Persons.level8LyingPerson);
		Hud.commonControls[0].GetComponent<SimpleJoystick>().Move(1, 1);
		Hud.flyButtonPressed();

		Enter(spot, Robot);
		Assert.True(pick.finalSpot.activeSelf);
		Assert.False(spot.transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled);
		Assert.False(pick.mapPoint.activeSelf);
		Assert.False(Hud.commonControls[0].activeSelf);
		Assert.Equal(0, CnInputManager.GetAxis("Horizontal"));
		Assert.True(Hud.rescueControls[0].activeSelf);
		Assert.False(Ctrl.PlayerState());
		// Entering the spot snaps the robot to this fixed point and takes control away from the
		// player.
		Assert.Equal(new Vector3(10, 0, 10), Robot.transform.position);

		Hud.pickUpButtonPressed();
		Assert.Equal("shield_animation", Hud.shield.GetComponent<Animator>().state);
		Assert.False(Hud.arm_shield.activeSelf);
		Assert.True(Hud.back_shield.activeSelf);
		Assert.False(Persons.level8LyingPerson.activeSelf);
		Assert.True(Persons.level8PersonInHand.activeSelf);
		Assert.True(Ctrl.carrying);
		Assert.True(Hud.commonControls[0].activeSelf);
		Assert.False(Hud.rescueControls[0].activeSelf);

		// Reaching the final spot while carrying disables the controller; the completion dialogue
		// then appears between 1.9 and 2.1 seconds later.
		Enter(pick.finalSpot, Robot);
		Assert.False(Ctrl.enabled);
		Host.Run(1.9f);
		Assert.False(Hud.levelCompleteDialogue.activeSelf);
		Host.Run(0.2f);
		Assert.True(Hud.levelCompleteDialogue.activeSelf);
	}

	[Fact]
	public void TriosDropSpotShowsThatLevelsCriminalsWhoseDeathsCompleteTheLevel()
	{
		// Levels 14 to 16 share one flow: clear the enemies, carry the person to the drop spot,
		// then fight two extra criminals.
		foreach (int level in new[] { 14, 15, 16 })
		{
			PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, level);
			PlayLevel(level);
			ToControls();
			KillAll();
			var spot = GameObject.Find("PickUpSpot");
			Enter(spot, Robot);
			Hud.pickUpButtonPressed();
			Assert.True(Ctrl.carrying);
			var drop = spot.GetComponent<PickUpHandler>().finalSpot;
			Assert.Null(GameObject.Find("MoreCriminals"));

			Enter(drop, Robot);
			Assert.NotNull(GameObject.Find("MoreCriminals"));
			Assert.False(Ctrl.carrying);
			// Picks the in-hand person for this level, for example level 15 gives index 1, and
			// expects it hidden after the drop.
			Assert.False(new[] { Persons.level14PersonInHand, Persons.level15PersonInHand, Persons.level16PersonInHand }[level - 14].activeSelf);

			// Enemies is looked up again after each kill, so these are the two criminals revealed
			// by the drop; only the second kill completes the level.
			Kill(Enemies[0]);
			Assert.False(Hud.levelCompleteDialogue.activeSelf);
			Kill(Enemies[0]);
			Assert.True(Hud.levelCompleteDialogue.activeSelf);
			// Unlocking stops at 16: level 14 gives 15, and both level 15 and level 16 give 16.
			Assert.Equal(System.Math.Min(level + 1, 16), Pref(MyPlayerPrefs.LevelsUnlocked));
		}
	}

	[Fact]
	public void TutorialEndTriggerUnlocksLevel1AndPays50Coins()
	{
		PlayLevel(0);
		Host.Run(10);
		// Nonzero input is set so that the trigger can be seen clearing it on entry.
		Ctrl.h = Ctrl.v = 1;
		Enter(GameObject.Find("TutorialEnd"), Robot);
		Assert.Equal(0, Ctrl.h);
		Assert.True(Hud.tutorialEndDialogue.activeSelf);
		// With nothing unlocked before, the tutorial end unlocks level 1 and adds 50 to both the
		// coin balance and the lifetime total.
		Assert.Equal(1, Pref(MyPlayerPrefs.LevelsUnlocked));
		Assert.Equal(50, Pref(MyPlayerPrefs.coins));
		Assert.Equal(50, Pref(MyPlayerPrefs.totalCoinsEarned));
		Assert.Equal("50", Hud.coinText2.text);
		Assert.Contains(Sound.levelCompleteSound, Fx.oneShots);
		Host.Run(2.1f);
		Assert.True(Hud.coinField2.activeSelf);
	}

	[Fact]
	public void EnemyAttacksWarnThenDestroyTheRobot()
	{
		PlayLevel(1);
		ToControls();
		On(Gp.flareParticles);
		Hit(30);
		// Health starts at 100, so a 30 point hit leaves 70 and the bar shows 0.7, which is above
		// the warning level.
		Assert.Equal(0.7f, Hud.healthBarFiller.fillAmount, 3);
		Assert.False(Hud.GlowImage.activeSelf);

		Hit(40);
		// A further 40 points leaves 30, or 0.3 of the bar, which turns on the warning glow and
		// the looping beep.
		Assert.True(Hud.GlowImage.activeSelf);
		Assert.Same(Sound.warningBeepSound, Fx.clip);
		Assert.True(Fx.isPlaying);
		Host.Run(0.8f);
		// The warning flips the robot material between the death texture and the normal texture,
		// shown here at 0.8 seconds and again at 1.55 seconds.
		Assert.Same(Gp.robotDeathTexture, Gp.robotMaterial.mainTexture);
		Host.Run(0.75f);
		Assert.Same(Gp.robotTextures[0], Gp.robotMaterial.mainTexture);

		// The last 30 points bring health to 0, which sets failure reason 1 and swaps the robot
		// for the death scene.
		Hit(30);
		Assert.Equal(0, Hud.healthBarFiller.fillAmount);
		Assert.Contains(Sound.robotDeathSound, Fx.oneShots);
		Assert.Equal(1, GameConstants.reasonOfFailure);
		Assert.False(Hud.commonControls[0].activeSelf);
		Assert.False(Robot.activeSelf);
		Assert.True(Gp.robotDeathScene.activeSelf);
		Assert.Same(Sound.sparkSound, Fx.clip);
		Host.Run(4.1f);
		Assert.False(Gp.flareParticles.activeSelf);
		// The fail dialogue opens between 5.9 and 6.1 seconds after death, and the reason panel at
		// index 1 follows about 2 seconds later.
		Host.Run(1.8f);
		Assert.False(Hud.levelFailDialogue.activeSelf);
		Host.Run(0.2f);
		Assert.True(Hud.levelFailDialogue.activeSelf);
		Host.Run(2.1f);
		Assert.True(Hud.reasonsOfLevelFail[1].activeSelf);
		// A hit after the level has failed must not start the warning again.
		Hit(30);
		Assert.False(GameConstants.isShowingWarning);
	}

	[Fact]
	public void ClearingLevel1CompletesIt()
	{
		// Level 1 is the furthest unlocked level here, so completing it raises the unlock count to
		// 2.
		PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 1);
		PlayLevel(1);
		ToControls();
		KillAll();
		Host.Run(4.4f);
		Assert.True(Hud.levelCompleteDialogue.activeSelf);
		Assert.Equal(2, Pref(MyPlayerPrefs.LevelsUnlocked));
		Assert.Equal(50, Pref(MyPlayerPrefs.coins));
		Assert.Equal(50, Pref(MyPlayerPrefs.totalCoinsEarned));
		Assert.False(Hud.commonControls[0].activeSelf);
		Assert.Contains(Sound.levelCompleteSound, Fx.oneShots);
		Host.Run(1);
		// The ad is shown about a second after completion, and the coin field appears 1.4 seconds
		// after that with its sound.
		Assert.Contains("ShowNonSkipable", Ads.shown);
		Assert.False(Hud.coinField.activeSelf);
		Host.Run(1.4f);
		Assert.True(Hud.coinField.activeSelf);
		Assert.Contains(Sound.coinSound, Fx.oneShots);
	}

	[Fact]
	public void TimeOutFailsTheLevelWithReason0()
	{
		// The stale failure reason is set on purpose so that the time-out can be seen resetting it
		// to 0.
		GameConstants.reasonOfFailure = 1;
		PlayLevel(1);
		ToControls();
		// The fail dialogue opens between 99 and 100.5 seconds after control begins.
		Host.Run(99);
		Assert.False(Hud.levelFailDialogue.activeSelf);
		Host.Run(1.5f);
		Assert.True(Hud.levelFailDialogue.activeSelf);
		Assert.Equal(0, Hud.timerFiller.fillAmount);
		Assert.False(Hud.commonControls[0].activeSelf);
		Assert.Contains(Sound.levelFailSound, Fx.oneShots);
		Assert.Equal(1, GameConstants.levelFailCount);
		// With no earlier fails, the count goes to 1 and the watch-video offer stays hidden.
		Assert.False(Hud.watchVideoToUnlock.activeSelf);
		Host.Run(2.5f);
		Assert.True(Hud.reasonsOfLevelFail[0].activeSelf);
		Assert.False(Hud.reasonsOfLevelFail[1].activeSelf);
		Assert.Contains(Sound.stampSound, Fx.oneShots);
		Assert.Contains("ShowNonSkipable", Ads.shown);
	}

	[Fact]
	public void LevelEndButtonsLeadToSelectionMenuOrTheSameLevel()
	{
		PlayLevel(3);
		// A slowed time scale checks that Next puts it back to 1.
		Time.timeScale = 0.3f;
		Game.levelEndHandler.NextClicked();
		Assert.Contains("ShowInterstitial", Ads.shown);
		Assert.Equal(1, Time.timeScale);
		// Next moves to the following level and goes through the Loading scene, landing on the
		// first selection-screen details panel.
		Assert.Equal(4, GameConstants.currentLevel);
		Host.Step(0.05f);
		Assert.Equal("Loading", Host.sceneName);
		Host.Run(0.2f);
		Assert.True(Game.ssDetails[0].activeSelf);

		PlayLevel(3);
		Game.levelEndHandler.HomeClicked();
		Host.Run(0.25f);
		Assert.True(Game.mainMenu.activeSelf);

		PlayLevel(3);
		Game.levelEndHandler.RestartClicked();
		Host.Run(0.25f);
		Assert.Equal("Level3", LevelHandler.instance.levelModel.name);
		Assert.True(Robot.activeSelf);

		// When the level came from a watched video, Next goes to the main menu and not to the
		// selection screen.
		GameConstants.isWatchVideoLevel = true;
		Game.levelEndHandler.NextClicked();
		Host.Run(0.25f);
		Assert.True(Game.mainMenu.activeSelf);
		Assert.False(Game.ssDetails[0].activeSelf);

		PlayLevel(16);
		// Level 16 has no next level, so the current level stays at 16.
		Game.levelEndHandler.NextClicked();
		Assert.Equal(16, GameConstants.currentLevel);
	}

	[Fact]
	public void RobotBattleWavesComeFromThatLevelsHandlerAndKillsHeal()
	{
		for (int level = 17; level <= 20; level++)
		{
			PlayLevel(level);
			// The battle intro plays cutScene3 music, and the second group of objects appears
			// between 9.5 and 10.5 seconds in.
			Host.Run(9.5f);
			var battle = GameObject.Find("RobotBattle").GetComponent<RobotBattleHandler>();
			Assert.Same(Sound.cutScene3, Sound.musicSource.clip);
			Assert.False(battle.group2Objects[0].activeSelf);
			Host.Run(1);
			Assert.True(battle.group2Objects[0].activeSelf);
			// Spawn points are moved to x of 100 or more so that enemies of the next wave can be
			// told apart from the current wave.
			for (int i = 0; i < battle.spawnPositions.Length; i++)
				battle.spawnPositions[i].transform.position = new Vector3(100 + i, 0, 0);
			ToControls();
			Host.Step(0.05f);
			Assert.True(battle.liveEnvironment.activeSelf);
			Assert.True(battle.traffic.activeSelf);

			var wave = Enemies;
			Assert.InRange(wave.Length, 2, 3);
			Assert.Equal("0/" + wave.Length, Hud.criminalCount.text);
			Hit(50);
			foreach (var enemy in wave) Kill(enemy);
			// Each kill heals 10 points: after a 50 point hit, a wave of 3 enemies gives 50 + 30 =
			// 80.
			Assert.Equal(50 + 10 * wave.Length, Hero.healthLeft);
			Host.Step(0.05f);
			// One step after a wave is cleared, the counter restarts at 0 against the size of the
			// new wave.
			Assert.Equal("0/" + Enemies.Length, Hud.criminalCount.text);
			Assert.All(Enemies, e => Assert.True(e.transform.position.x >= 100));
			Host.Run(2);
			// Two seconds into the new wave the timer bar is full again.
			Assert.Equal(1, Hud.timerFiller.fillAmount);
		}
	}

	[Fact]
	public void FightingLevelCountsDownThugsAndCompletesOnce()
	{
		PlayLevel(9);
		ToControls();
		Assert.Equal("2", Hud.criminalCountPunch.text);
		var model = LevelHandler.instance.levelModel;
		var thug = GameObject.Find("Thug0");
		// The enemy death is reported straight to the level model; the thug stays visible for
		// about 3 seconds afterwards.
		model.EnemyDied(thug);
		Assert.Equal("1", Hud.criminalCountPunch.text);
		Host.Run(2.9f);
		Assert.True(thug.activeSelf);
		Host.Run(0.2f);
		Assert.False(thug.activeSelf);
		Assert.False(Hud.levelCompleteDialogue.activeSelf);

		model.EnemyDied(GameObject.Find("Thug1"));
		Assert.Equal("0", Hud.criminalCountPunch.text);
		Host.Run(1.6f);
		Assert.True(Hud.levelCompleteDialogue.activeSelf);
		// Extra time after completion must not award coins or play the completion sound a second
		// time.
		Host.Run(5);
		Assert.Equal(50, Pref(MyPlayerPrefs.coins));
		Assert.Single(Fx.oneShots, c => c == Sound.levelCompleteSound);

		PlayLevel(9);
		model = LevelHandler.instance.levelModel;
		// Marks the fist-fight level as a rescue level, and switching the handler object off and
		// on runs its enable logic again with that flag set.
		model.isRescueLevel = true;
		LevelHandler.instance.gameObject.SetActive(false);
		LevelHandler.instance.gameObject.SetActive(true);
		ToControls();
		// The final-spot trigger is taken from the model's hierarchy, and entering it with the
		// punching character snaps that character to the picking position.
		var spot = Scenes.PickUp(model.gameObject, typeof(FinalSpotHandler)).gameObject;
		spot.SetActive(true);
		Enter(spot, Game.punchingCharacter);
		Assert.Equal(model.pickingPosition.position, Game.punchingCharacter.transform.position);
		Assert.True(Hud.rescueControls[0].activeSelf);
	}

	[Fact]
	public void ShieldTogglesAndTakesHitsUntilItGoes()
	{
		PlayLevel(1);
		ToControls();
		On(Hud.shield_button, Hud.robot_shield);
		var anim = Hud.shield.GetComponent<Animator>();
		// The button toggles the shield: the first press blocks with particles, the second press
		// goes back to the move animation.
		Hud.shield_button_function();
		Assert.True(GameConstants.shield_check);
		Assert.True(Hud.Shield_particals.activeSelf);
		Assert.True(anim.GetBool("block"));
		Assert.Equal("Block_Animation", anim.state);
		Hud.shield_button_function();
		Assert.False(GameConstants.shield_check);
		Assert.False(Hud.Shield_particals.activeSelf);
		Assert.False(anim.GetBool("block"));
		Assert.Equal("MoveTree", anim.state);

		// The shield is switched on and the level reloaded; the next hit still comes off health,
		// so no shield is carried into the new level.
		Hud.shield_button_function();
		PlayLevel(1);
		ToControls();
		Hit(10);
		Assert.Equal(90, Hero.healthLeft);
		Assert.Equal(1f, Hud.shield_bar_image.fillAmount);

		On(Hud.shield_button, Hud.robot_shield);
		anim = Hud.shield.GetComponent<Animator>();
		Hud.shield_button_function();
		// Each 10 point hit on the shield takes 0.1 off the shield bar and none off health, so
		// nine hits leave 0.1.
		for (int i = 0; i < 9; i++) Hit(10);
		Assert.Equal(0.1f, Hud.shield_bar_image.fillAmount, 3);
		Assert.Equal(90, Hero.healthLeft);
		Assert.True(Hud.robot_shield.activeSelf);
		// The tenth hit uses up the shield, hides it and its button and turns the shield flag off;
		// the hit after that lands on health, 90 to 80.
		Hit(10);
		Assert.False(Hud.robot_shield.activeSelf);
		Assert.False(Hud.shield_button.activeSelf);
		Assert.False(GameConstants.shield_check);
		Assert.Equal("MoveTree", anim.state);
		Hit(10);
		Assert.Equal(80, Hero.healthLeft);
	}

	[Fact]
	public void ITweenSamplesMoveRockAndLinkToTheSite()
	{
		// Registers a small scene made only of the sample components so they can be timed on their
		// own.
		Host.RegisterScene("Samples", () =>
		{
			Scenes.Obj("Mover", true, null, "Untagged", typeof(MoveSample));
			Scenes.Obj("Rocker", true, null, "Untagged", typeof(RotateSample));
			Scenes.Obj("Info", true, null, "Untagged", typeof(SampleInfo));
		});
		Load("Samples");
		var mover = GameObject.Find("Mover").transform;
		var rocker = GameObject.Find("Rocker").transform;
		Host.Run(0.6f);
		// The mover is near x 1 at 0.6 s, x 2 at 1.1 s and back at 0 by 2.1 s; the rocker is at 45
		// degrees at 0.9 s and back at 0 by 2.2 s.
		Assert.Equal(1, mover.position.x, 1);
		Host.Run(0.3f);
		Assert.Equal(45, rocker.rotation.eulerAngles.x, 0);
		Host.Run(0.2f);
		Assert.Equal(2, mover.position.x, 1);
		Host.Run(1);
		Assert.Equal(0, mover.position.x, 1);
		Host.Run(0.3f);
		Assert.Equal(0, rocker.rotation.eulerAngles.x, 0);

		Assert.Contains("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:", GUILayout.labels);
		Assert.Empty(Application.openedURLs);
		// Simulating a click on the link label opens exactly that address once.
		GUILayout.clicked = "http://itween.pixelplacement.com";
		Host.Step(0.05f);
		Assert.Equal(new[] { "http://itween.pixelplacement.com" }, Application.openedURLs);
	}

	[Fact]
	public void EffectsAndPropsScaleParticlesEjectShellsAndTurn()
	{
		Host.RegisterScene("Props", () =>
		{
			var fx = Scenes.Obj("Fx", true, null, "Untagged", typeof(ParticleSystemMultiplier));
			fx.GetComponent<ParticleSystemMultiplier>().multiplier = 3;
			// The particle system starts with 5 particles so that the loader can be seen clearing
			// them.
			Scenes.Obj("Sparks", true, fx, "Untagged", typeof(ParticleSystem)).GetComponent<ParticleSystem>().particleCount = 5;
			var shell = Scenes.Obj("Shell", true, null, "Untagged", typeof(Rigidbody), typeof(ShellRemover_Handler));
			// The shell is turned 90 degrees about y, so its forward axis points along world x;
			// the push is expected on x with no z part.
			shell.transform.rotation = Quaternion.Euler(0, 90, 0);
			Scenes.Obj("Turner", true, null, "Untagged", typeof(SimpleRotate));
			Scenes.Obj("Cam", true, null, "Untagged", typeof(screenRotation)).GetComponent<screenRotation>().player = Scenes.Obj("Player").transform;
		});
		// The touch axis is set before loading so the camera turns during the run, and it is reset
		// to 0 at the end.
		CnInputManager.SetAxis("Horizontal_Touch", 3);
		Load("Props");
		var sparks = GameObject.Find("Sparks").GetComponent<ParticleSystem>();
		Assert.Equal(3, sparks.startSize);
		Assert.Equal(3, sparks.startSpeed);
		Assert.Equal(2, sparks.startLifetime);
		Assert.Equal(0, sparks.particleCount);
		Assert.True(sparks.isPlaying);
		var push = GameObject.Find("Shell").GetComponent<Rigidbody>().velocity;
		Assert.InRange(push.x, 40, 69);
		Assert.Equal(0, push.z, 3);

		// The shell is still there at 0.4 s and gone by 0.95 s.
		Host.Run(0.4f);
		Assert.NotNull(GameObject.Find("Shell"));
		Host.Run(0.55f);
		Assert.Null(GameObject.Find("Shell"));
		Assert.Equal(50, GameObject.Find("Turner").transform.rotation.eulerAngles.y, 1);
		// With the touch axis held at 3, the camera ends near 320 degrees about y.
		Assert.Equal(320, GameObject.Find("Cam").transform.rotation.eulerAngles.y, 1);
		CnInputManager.SetAxis("Horizontal_Touch", 0);
	}

	[Fact]
	public void UnlockOnlyFromTheFurthestLevelNeverPastTheLastTutorialUncapped()
	{
		// Level 1 below the furthest (3) unlocks nothing; the last level's cap is in the trios test.
		PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 3);
		// Completing level 1 while level 3 is unlocked leaves the unlock count unchanged.
		PlayLevel(1);
		Host.Run(1);
		Hud.ShowLevelCompleteDialogue();
		Assert.True(Hud.levelCompleteDialogue.activeSelf);
		Assert.Equal(3, Pref(MyPlayerPrefs.LevelsUnlocked));

		// Tutorial cases: an unlock count of 2 stays at 2, and 0 rises only to 1.
		foreach (var (unlocked, expected) in new[] { (2, 2), (0, 1) })
		{
			PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, unlocked);
			PlayLevel(0);
			Host.Run(10);
			Enter(GameObject.Find("TutorialEnd"), Robot);
			Assert.Equal(expected, Pref(MyPlayerPrefs.LevelsUnlocked));
		}
	}

	[Fact]
	public void CompleteAndFailEachHappenOnceAndNotAfterTheOther()
	{
		// The robot dies and every enemy dies within the same step, and only the completion takes
		// effect.
		PlayLevel(1);
		ToControls();
		Hit(100);
		KillAll();
		Host.Run(10);
		Assert.True(Hud.levelCompleteDialogue.activeSelf);
		Assert.False(Hud.levelFailDialogue.activeSelf);
		Assert.Equal(0, GameConstants.levelFailCount);

		// Once the fail dialogue is up, clearing the enemies neither completes the level nor adds
		// coins; the 50 coins come from the first run.
		PlayLevel(1);
		ToControls();
		Hit(100);
		Host.Run(6.5f);
		Assert.True(Hud.levelFailDialogue.activeSelf);
		KillAll();
		Host.Run(10);
		Assert.False(Hud.levelCompleteDialogue.activeSelf);
		Assert.Equal(50, Pref(MyPlayerPrefs.coins));
		Assert.Equal(1, GameConstants.levelFailCount);
		Assert.Single(Fx.oneShots, c => c == Sound.levelFailSound);
	}

	[Fact]
	public void FailOfferShowsOnEverySecondFailOnlyOnTheFurthestLevelBelowTheLast()
	{
		// Cases are level, unlocked count, earlier fails and whether the offer shows: it appears
		// only with one earlier fail, on the furthest unlocked level, and not on level 16.
		foreach (var (level, unlocked, fails, offered) in new[] { (1, 1, 0, false), (1, 1, 1, true), (1, 2, 1, false), (16, 16, 1, false) })
		{
			PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, unlocked);
			GameConstants.levelFailCount = fails;
			PlayLevel(level);
			ToControls();
			Hit(100);
			Host.Run(6.5f);
			Assert.True(Hud.levelFailDialogue.activeSelf);
			Assert.Equal(offered, Hud.watchVideoToUnlock.activeSelf);
		}
	}

	[Fact]
	public void WarningAtFourTenthsDeathAtZeroAndDoubleHealthDoublesBoth()
	{
		// Double health doubles both the total and the starting health, 100 to 200.
		PlayerPrefs.SetInt(MyPlayerPrefs.doubleHealth, 1);
		PlayLevel(17);
		ToControls();
		Kill(Enemies[0]);
		Assert.Equal(200, Hero.healthLeft);
		Assert.Equal(200, Hero.totalHealth);
		// 120 damage leaves 80 of 200, exactly 0.4 of the bar, and that is enough to start the
		// warning.
		Hit(120);
		Assert.Equal(0.4f, Hud.healthBarFiller.fillAmount, 3);
		Assert.True(Hud.GlowImage.activeSelf);
		Assert.Same(Sound.warningBeepSound, Fx.clip);
		Host.Run(0.8f);
		Assert.Same(Gp.robotDeathTexture, Gp.robotMaterial.mainTexture);
		// The beep stops between 9.9 and 10.1 seconds after the warning starts, while the glow
		// stays on.
		Host.Run(9.1f);
		Assert.True(Fx.isPlaying);
		Host.Run(0.2f);
		Assert.False(Fx.isPlaying);
		Assert.True(Hud.GlowImage.activeSelf);
		// The kill heals 80 to 90, which is 0.45 of the bar, so the glow and the texture flashing
		// stop.
		Kill(Enemies[0]);
		Assert.False(Hud.GlowImage.activeSelf);
		Assert.False(Fx.isPlaying);
		Assert.Same(Gp.robotTextures[0], Gp.robotMaterial.mainTexture);
		Host.Run(2);
		Assert.Same(Gp.robotTextures[0], Gp.robotMaterial.mainTexture);

		// 89 damage leaves 1 point: still alive and warned. The last point destroys the robot with
		// reason 1.
		Hit(89);
		Assert.True(Hud.GlowImage.activeSelf);
		Assert.True(Robot.activeSelf);
		Hit(1);
		Assert.False(Robot.activeSelf);
		Assert.Equal(1, GameConstants.reasonOfFailure);
	}

	[Fact]
	public void EachWaveAvoidsThePointsOfTheWaveBefore()
	{
		PlayLevel(17);
		Host.Run(9.5f);
		var battle = GameObject.Find("RobotBattle").GetComponent<RobotBattleHandler>();
		for (int i = 0; i < battle.spawnPositions.Length; i++)
			battle.spawnPositions[i].transform.position = new Vector3(i, 0, 0);
		ToControls();
		// Starts with x 0, so the first wave must also avoid spawn point 0.
		var last = new[] { 0f };
		for (int wave = 0; wave < 30; wave++)
		{
			var points = Enemies.Select(e => e.transform.position.x).ToArray();
			Assert.Empty(points.Intersect(last));
			last = points;
			KillAll();
		}
	}
}
