/*
 * Tests of the path from the Loading scene through the main menu, rate-us popup, settings, level
 * selection and robot selection, and of rewarded-video payouts. The base constructor clears
 * PlayerPrefs and GameConstants, so each test sets the prefs or flags it needs before StartGame.
 * The helpers read what the game leaves behind: the one-shot log of button clicks, the list of ad
 * calls on the Ads manager, the music source, and the lock overlay on a level card.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>A start: Loading, then the main menu 0.05 s later.</summary>
	static MainMenuHandler StartGame()
	{
		// Load steps the Loading scene's first frame. Run(0.1) covers the switch to MainScene 0.05
		// s later and one frame for the menu to come up.
		Load("Loading");
		Host.Run(0.1f);
		return Game.mainMenu.GetComponent<MainMenuHandler>();
	}

	/// <summary>
	/// The number of button-click one-shots played so far.
	/// </summary>
	static int Clicks() { return Sound.fxSource.oneShots.FindAll(c => c == Sound.buttonClickSound).Count; }
	/// <summary>
	/// The number of times the named ad call has been made so far.
	/// </summary>
	static int Shown(string ad) { return Ads.shown.FindAll(a => a == ad).Count; }
	/// <summary>
	/// True only when the clip is set and the source is playing.
	/// </summary>
	static bool Playing(AudioClip music) { return Sound.musicSource.clip == music && Sound.musicSource.isPlaying; }
	/// <summary>
	/// A card's lock overlay is its first child's first child. With LevelsUnlocked at 5, for
	/// example, cards 0 to 5 are open and card 6 is locked.
	/// </summary>
	static bool Locked(int card) { return Game.levelSelectionScript.levelCards.GetChild(card).GetChild(0).gameObject.activeSelf; }

	[Fact]
	public void StartRoutesToMenuLevelSelectionOrLevel()
	{
		// The banner is hidden in the frame that loads Loading, and the second frame switches to
		// MainScene with the main menu showing.
		Load("Loading");
		Assert.Equal(new[] { "HideBanner" }, Ads.shown);
		Host.Step(0.05f);
		Assert.Equal("Loading", Host.sceneName);
		Host.Step(0.05f);
		Assert.Equal("MainScene", Host.sceneName);
		Assert.True(Game.mainMenu.activeSelf);
		Assert.False(Game.ssDetails[0].activeSelf);
		Assert.True(GameConstants.gameJustStarted);

		// When all three flags are set, the selection screen wins. All three are cleared, and a
		// leftover 0.3 time scale goes back to 1.
		GameConstants.TakeToSs = GameConstants.PlayLevel = GameConstants.takeToMm = true;
		Time.timeScale = 0.3f;
		Load("MainScene");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Game.ssDetails[0].activeSelf && Game.ssDetails[1].activeSelf);
		Assert.False(Game.mainMenu.activeSelf || Game.levelHandler.activeSelf);
		Assert.False(GameConstants.TakeToSs || GameConstants.PlayLevel || GameConstants.takeToMm);
		Assert.True(Playing(Sound.selectionScreenMusic));

		// PlayLevel together with takeToMm opens the menu, not the level, and only takeToMm must
		// be cleared. PlayLevel alone starts the level and clears its flag.
		GameConstants.PlayLevel = GameConstants.takeToMm = true;
		Load("MainScene");
		Assert.True(Game.mainMenu.activeSelf);
		Assert.False(Game.levelHandler.activeSelf || GameConstants.takeToMm);

		PlayLevel(1);
		Assert.True(Game.levelHandler.activeSelf);
		Assert.False(Game.mainMenu.activeSelf || GameConstants.PlayLevel);
	}

	[Fact]
	public void MainMenuButtonsEscapeAndExit()
	{
		var menu = StartGame();
		// A first start records one unlocked level, shows the top banner and plays menu music.
		Assert.Equal(1, Pref(MyPlayerPrefs.LevelsUnlocked));
		Assert.Equal(new[] { "ShowBanner_Top" }, Ads.shown);
		Assert.True(Playing(Sound.mainMenuMusic));

		menu.SettingsClicked();
		menu.StoreClicked();
		menu.AboutUsClicked();
		Assert.True(menu.settingsDialogue.activeSelf && menu.storeDialogue.activeSelf);
		Assert.Equal(3, Clicks());

		// Holding Escape shows the non-skippable ad once. The exit dialog opens only after the key
		// is released, and the ad is not repeated.
		Input.held.Add(KeyCode.Escape);
		Host.Step(0.05f);
		Host.Run(0.9f);
		Assert.Equal(1, Shown("ShowNonSkipable"));
		Assert.False(menu.ExitDialogue.activeSelf);
		Input.held.Clear();
		Host.Run(0.1f);
		Assert.True(menu.ExitDialogue.activeSelf);
		Assert.Equal(1, Shown("ShowNonSkipable"));
		menu.ExitNoPress();
		Assert.False(menu.ExitDialogue.activeSelf);
		menu.ExitYesPress();
		Assert.True(Application.quitCalled);

		// Each of these asks for an interstitial and opens a store page.
		menu.MoreGames();
		menu.RateUs();
		Assert.Equal(2, Shown("ShowInterstitial"));
		Assert.Equal(new[] { "https://play.google.com/store/apps/developer?id=Example+Studio",
			"https://play.google.com/store/apps/details?id=com.example.game" }, Application.openedURLs);

		// The count of 6 means that three of the five calls after the count of 3 played a click.
		// Play switches to the selection music and screen.
		menu.PlayButtonClicked();
		Assert.Equal(6, Clicks());
		Assert.True(Playing(Sound.selectionScreenMusic));
		Assert.True(menu.levelSelection.activeSelf);
		Assert.False(Game.mainMenu.activeSelf);
	}

	[Fact]
	public void RateUsPopupAnswers()
	{
		// Seeding this count makes the first start one where the popup shows.
		PlayerPrefs.SetInt("RateIt", 3);
		var popup = StartGame().rateUsDialogue;
		var answers = popup.GetComponent<RateUsHandler>();
		Assert.True(popup.activeSelf);

		// Rate closes the popup, asks for an interstitial and opens the app page.
		answers.RateUsClicked();
		Assert.False(popup.activeSelf);
		Assert.Equal(1, Shown("ShowInterstitial"));
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.game" }, Application.openedURLs);

		popup.SetActive(true);
		// Not now and Dislike each ask for a rewarded video and leave RateUs at 0. Never sets it
		// to 1, and each of the four answers plays a click.
		answers.NotNowClicked();
		Assert.False(popup.activeSelf);
		popup.SetActive(true);
		answers.DislikeClicked();
		Assert.False(popup.activeSelf);
		Assert.Equal(2, Shown("ShowRewardedVideo"));
		Assert.Equal(0, Pref("RateUs"));

		popup.SetActive(true);
		answers.NeverClicked();
		Assert.False(popup.activeSelf);
		Assert.Equal(1, Pref("RateUs"));
		Assert.Equal(4, Clicks());
	}

	[Fact]
	public void SettingsVolumesLastToTheNextStart()
	{
		var menu = StartGame();
		menu.SettingsClicked();
		// A frame is stepped so the dialog can read the stored volumes into its sliders, which
		// start at 1.
		Host.Step(0.05f);
		var settings = menu.settingsDialogue.GetComponent<settings>();
		Assert.Equal(1f, settings.musicSlider.value);
		Assert.Equal(1f, settings.soundSlider.value);
		settings.musicSlider.value = 0.25f;
		settings.MusicSliderValueChanged();
		settings.soundSlider.value = 0.5f;
		settings.SoundSliderValueChanged();
		Assert.Equal(0.25f, Sound.musicSource.volume);
		Assert.Equal(0.5f, Sound.fxSource.volume);

		// Rating from settings also sets RateUs. The privacy link is the second page opened.
		settings.RateUsClicked();
		Assert.Equal(1, Pref("RateUs"));
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.game" }, Application.openedURLs);
		settings.PrivacyPolicyClicked();
		Assert.Equal("http://studio.example/privacy-policy/", Application.openedURLs[1]);

		// Back returns through Loading. The volumes set before must survive the reload in both the
		// sources and the sliders, which is why menu and settings are looked up again.
		settings.BackButtonClicked();
		Host.Step(0.05f);
		Assert.Equal("Loading", Host.sceneName);
		Host.Run(0.1f);
		menu = Game.mainMenu.GetComponent<MainMenuHandler>();
		Assert.True(menu.gameObject.activeSelf);
		Assert.Equal(0.25f, Sound.musicSource.volume);
		Assert.Equal(0.5f, Sound.fxSource.volume);
		menu.SettingsClicked();
		Host.Step(0.05f);
		settings = menu.settingsDialogue.GetComponent<settings>();
		Assert.Equal(0.25f, settings.musicSlider.value);
		Assert.Equal(0.5f, settings.soundSlider.value);
	}

	[Fact]
	public void LevelSelectionOpensCardsSwapsTabsAndUnlocksAllWhenPaid()
	{
		StartGame().PlayButtonClicked();
		var selection = Game.levelSelectionScript;
		// With one level unlocked, only card 1 is open.
		Assert.False(Locked(1));
		Assert.True(Locked(2));

		// The tick shows while the contracts button is held. Releasing it swaps the simple tab for
		// the contracts tab.
		selection.ContractsButtonDown();
		Assert.True(selection.tickImage.activeSelf);
		selection.ContractsButtonUp();
		Assert.False(selection.tickImage.activeSelf || selection.simpleLevels.activeSelf);
		Assert.True(selection.contractLevels.activeSelf);
		selection.BackToSimpleLevelsPressed();
		Assert.True(selection.simpleLevels.activeSelf);
		Assert.False(selection.contractLevels.activeSelf);

		// A paying purchase sets 16 unlocked and hides the button. Card 17 stays locked.
		InAppStore.paying = true;
		selection.unloackAllButtonClicked();
		Assert.Equal(16, Pref(MyPlayerPrefs.LevelsUnlocked));
		Assert.False(selection.unlockAllButton.activeSelf);
		Assert.False(Locked(16));
		Assert.True(Locked(17));

		// Opening a card clears the watch-video flag, records the level and swaps to robot
		// selection.
		GameConstants.isWatchVideoLevel = true;
		selection.LevelCardClicked(16);
		Assert.Equal(16, GameConstants.currentLevel);
		Assert.False(GameConstants.isWatchVideoLevel);
		Assert.True(Game.robotSelectionHandler.gameObject.activeSelf);
		Assert.False(selection.gameObject.activeSelf);

		selection.backButtonPressed();
		Host.Step(0.05f);
		Assert.Equal("Loading", Host.sceneName);
		Host.Run(0.1f);
		Assert.True(Game.mainMenu.activeSelf);
	}

	[Fact]
	public void RobotSelectionGuidesBrowsesAndPlaysWithTheChosenRobot()
	{
		// With 500 coins and robot 2 owned, the first visit runs the guided buy.
		PlayerPrefs.SetInt(MyPlayerPrefs.coins, 500);
		PlayerPrefs.SetInt(MyPlayerPrefs.robot2, 1);
		StartGame().PlayButtonClicked();
		Game.levelSelectionScript.LevelCardClicked(1);
		var robots = Game.robotSelectionHandler;
		Assert.Equal("500", robots.totalCoinsText.text);
		Assert.Equal(new[] { 0.4f, 0.5f, 0.3f, 0.4f }, new[] { robots.stamina.fillAmount, robots.health.fillAmount, robots.energy.fillAmount, robots.power.fillAmount });
		Assert.Equal("0", robots.cost.text);
		Assert.True(robots.robotSprites[0].activeSelf);
		// The guided buy ran once, charged nothing, and gave the buttons back.
		Assert.Equal(1, Pref(MyPlayerPrefs.RobotSelectionFirstTime));
		Assert.Equal(500, Pref(MyPlayerPrefs.coins));
		Assert.Equal(1, Shown("ShowInterstitial"));
		Assert.False(robots.confirmationDialogue.activeSelf || robots.purchaseSuccessfulDialogue.activeSelf);
		Assert.True(robots.backButton.GetComponent<Button>().interactable);
		Assert.True(robots.selectButton.activeSelf && robots.selectedImage.activeSelf);
		Assert.True(robots.rightArrow.activeSelf);
		Assert.False(robots.leftArrow.activeSelf || robots.buyButton.activeSelf);

		// ArrowClicked(false) moves right. Robot 2 costs 600 but is owned, so it shows Select and
		// hides the left-most robot's sprite.
		robots.ArrowClicked(false);
		robots.ArrowClicked(false);
		Assert.Equal("600", robots.cost.text);
		Assert.Equal(0.6f, robots.stamina.fillAmount);
		Assert.True(robots.selectButton.activeSelf && robots.leftArrow.activeSelf);
		Assert.False(robots.selectedImage.activeSelf || robots.buyButton.activeSelf || robots.robotSprites[0].activeSelf);
		// Robot 4 is last and not owned: no right arrow, and Buy instead of Select.
		robots.ArrowClicked(false);
		robots.ArrowClicked(false);
		Assert.False(robots.rightArrow.activeSelf || robots.selectButton.activeSelf);
		Assert.True(robots.buyButton.activeSelf);
		robots.BuyClicked();
		Assert.True(robots.confirmationDialogue.activeSelf);
		// Refusing closes the confirmation and shows the non-skippable ad.
		robots.NoClicked();
		Assert.False(robots.confirmationDialogue.activeSelf);
		Assert.Equal(1, Shown("ShowNonSkipable"));

		robots.BackClicked();
		Assert.True(robots.levelSelection.activeSelf && robots.levelSelectionCam.activeSelf);
		Assert.False(robots.gameObject.activeSelf);
		// Reopened after browsing to robot 4: back on robot 0 with only the right arrow.
		Game.levelSelectionScript.LevelCardClicked(1);
		Assert.Equal(1, Shown("ShowInterstitial"));
		Assert.True(robots.rightArrow.activeSelf);
		Assert.False(robots.leftArrow.activeSelf);
		// Selecting robot 2 saves it and starts level 1 with robot texture 2 within 0.15 s.
		robots.ArrowClicked(false);
		robots.ArrowClicked(false);
		robots.SelectClicked();
		Assert.Equal(2, Pref(MyPlayerPrefs.prev_robot));
		Host.Run(0.15f);
		Assert.Equal("Level1", LevelHandler.instance.levelModel.name);
		var play = Game.gpManager.GetComponent<GamePlayManager>();
		Assert.Same(play.robotTextures[2], play.robotMaterial.mainTexture);
	}

	[Fact]
	public void RewardedVideosUnlockTheNextLevelPayCoinsAndStartAWatchVideoLevel()
	{
		PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 1);
		PlayLevel(1);
		// A watched video unlocks level 2 and opens selection on that level after 0.15 s.
		Game.levelEndHandler.watchVideoToUnlockNextLevel();
		Ads.RewardedVideoWatchedToEnd();
		Assert.Equal(2, Pref(MyPlayerPrefs.LevelsUnlocked));
		Host.Run(0.15f);
		Assert.True(Game.levelSelectionScript.gameObject.activeSelf);
		Assert.Equal(2, GameConstants.currentLevel);
		Assert.False(Locked(2));

		Game.levelSelectionScript.LevelCardClicked(2);
		var robots = Game.robotSelectionHandler;
		// The coin video pays 100 to both the balance and the lifetime total, and the label
		// updates.
		robots.watchVideoToGetCoins();
		Ads.RewardedVideoWatchedToEnd();
		Assert.Equal(100, Pref(MyPlayerPrefs.coins));
		Assert.Equal(100, Pref(MyPlayerPrefs.totalCoinsEarned));
		Assert.Equal("100", robots.totalCoinsText.text);

		robots.BackClicked();
		// The watch-to-play video opens robot selection for level 4. Next after that level leads
		// to the main menu.
		Game.levelSelectionScript.watchVideoToPlay(4);
		Ads.RewardedVideoWatchedToEnd();
		Assert.True(robots.gameObject.activeSelf);
		Assert.Equal(4, GameConstants.currentLevel);
		robots.SelectClicked();
		Host.Run(0.15f);
		Assert.Equal("Level4", LevelHandler.instance.levelModel.name);
		Game.levelEndHandler.NextClicked();
		Host.Run(0.15f);
		Assert.True(Game.mainMenu.activeSelf);
		Assert.False(Game.levelHandler.activeSelf || Game.levelSelectionScript.gameObject.activeSelf);
	}

	[Fact]
	public void RateUsPromptShowsEveryThirdStartUntilNever()
	{
		// Starts 3, 6 and 9 show the prompt. Never, pressed at start 9, stops 12.
		var shownOn = new System.Collections.Generic.List<int>();
		for (int start = 1; start <= 12; start++)
		{
			var popup = StartGame().rateUsDialogue;
			if (popup.activeSelf) shownOn.Add(start);
			if (start == 9) popup.GetComponent<RateUsHandler>().NeverClicked();
		}
		Assert.Equal(new[] { 3, 6, 9 }, shownOn);
	}

	[Fact]
	public void CardLocksFollowLevelsUnlockedAndLevelsAbove16OpenAnyway()
	{
		PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 5);
		StartGame().PlayButtonClicked();
		var selection = Game.levelSelectionScript;
		Assert.False(Locked(0) || Locked(5));
		Assert.True(Locked(6) && Locked(17));
		Assert.True(selection.unlockAllButton.activeSelf);

		// A locked card only plays a click and leaves the level at 0. Card 17 opens whatever is
		// unlocked.
		int clicks = Clicks();
		selection.LevelCardClicked(6);
		Assert.Equal(clicks + 1, Clicks());
		Assert.True(selection.gameObject.activeSelf);
		Assert.False(Game.robotSelectionHandler.gameObject.activeSelf);
		Assert.Equal(0, GameConstants.currentLevel);
		selection.LevelCardClicked(17);
		Assert.Equal(17, GameConstants.currentLevel);
		Assert.True(Game.robotSelectionHandler.gameObject.activeSelf);

		// Once 16 are unlocked, the unlock-all button is hidden on the next load of the selection
		// screen.
		PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 16);
		GameConstants.TakeToSs = true;
		Load("MainScene");
		Assert.False(Game.levelSelectionScript.unlockAllButton.activeSelf);
		Assert.False(Locked(16));
		Assert.True(Locked(17));
	}

	[Fact]
	public void BuyingNeedsTheCostRobot0IsOwnedAndOwningAllHidesUnlockAll()
	{
		// The guided buy is skipped here. The saved robot 3 is the one marked selected, so robot 0
		// shows Select without the mark.
		PlayerPrefs.SetInt(MyPlayerPrefs.RobotSelectionFirstTime, 1);
		PlayerPrefs.SetInt(MyPlayerPrefs.prev_robot, 3);
		PlayerPrefs.SetInt(MyPlayerPrefs.coins, 1499);
		foreach (var robot in new[] { MyPlayerPrefs.robot1, MyPlayerPrefs.robot2, MyPlayerPrefs.robot3 }) PlayerPrefs.SetInt(robot, 1);
		StartGame().PlayButtonClicked();
		Game.levelSelectionScript.LevelCardClicked(1);
		var robots = Game.robotSelectionHandler;
		Assert.True(robots.selectButton.activeSelf);
		Assert.False(robots.selectedImage.activeSelf || robots.buyButton.activeSelf);
		for (int i = 0; i < 3; i++) robots.ArrowClicked(false);
		Assert.True(robots.selectedImage.activeSelf);
		robots.ArrowClicked(false);

		// Robot 4 costs 1500. With 1499 the purchase fails and changes no prefs.
		robots.BuyClicked();
		robots.YesClicked();
		Assert.True(robots.notEnoughCoinsDialogue.activeSelf);
		Assert.Equal(1499, Pref(MyPlayerPrefs.coins));
		Assert.Equal(0, Pref(MyPlayerPrefs.robot4));
		Assert.True(robots.buyButton.activeSelf && robots.unloackAllButton.activeSelf);
		robots.OkButtonClicked(true);
		Assert.False(robots.notEnoughCoinsDialogue.activeSelf);

		// With exactly 1500 the balance drops to 0. Owning every robot hides unlock-all.
		PlayerPrefs.SetInt(MyPlayerPrefs.coins, 1500);
		robots.BuyClicked();
		robots.YesClicked();
		Assert.Equal(2, Shown("ShowInterstitial"));
		Assert.Equal(1, Pref(MyPlayerPrefs.robot4));
		Assert.Equal(0, Pref(MyPlayerPrefs.coins));
		Assert.Equal("0", robots.totalCoinsText.text);
		Assert.True(robots.purchaseSuccessfulDialogue.activeSelf && robots.selectButton.activeSelf);
		Assert.False(robots.buyButton.activeSelf || robots.unloackAllButton.activeSelf);
		robots.OkButtonClicked(false);
		Assert.False(robots.purchaseSuccessfulDialogue.activeSelf);
	}

	[Fact]
	public void RewardRouterPaysInOrderAndOnlyForAWatchedVideo()
	{
		var menu = StartGame();
		PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 3);
		GameConstants.currentLevel = 3;
		// Both rewards are pending. Not now asks for a video, and nothing is paid until it ends.
		GameConstants.unlockNextLevel = GameConstants.addCoins = true;
		menu.rateUsDialogue.GetComponent<RateUsHandler>().NotNowClicked();
		Assert.Equal(1, Shown("ShowRewardedVideo"));
		Assert.Equal(3, Pref(MyPlayerPrefs.LevelsUnlocked));

		// Each watched video pays one pending reward: first the unlock, from 3 to 4, with addCoins
		// still set, then the 100 coins. A third video pays nothing.
		Ads.RewardedVideoWatchedToEnd();
		Assert.Equal(4, Pref(MyPlayerPrefs.LevelsUnlocked));
		Assert.Equal(0, Pref(MyPlayerPrefs.coins));
		Assert.True(GameConstants.addCoins);

		Ads.RewardedVideoWatchedToEnd();
		Assert.Equal(100, Pref(MyPlayerPrefs.coins));
		Assert.Equal(4, Pref(MyPlayerPrefs.LevelsUnlocked));
		Assert.False(GameConstants.isWatchVideoLevel || Game.robotSelectionHandler.gameObject.activeSelf);

		Ads.RewardedVideoWatchedToEnd();
		Assert.Equal(100, Pref(MyPlayerPrefs.coins));
		Assert.False(GameConstants.isWatchVideoLevel || Game.robotSelectionHandler.gameObject.activeSelf);

		// After a coin request and then a play request, one video starts watch-video level 7
		// without paying coins.
		Game.robotSelectionHandler.watchVideoToGetCoins();
		Game.levelSelectionScript.watchVideoToPlay(7);
		Ads.RewardedVideoWatchedToEnd();
		Assert.Equal(100, Pref(MyPlayerPrefs.coins));
		Assert.True(GameConstants.isWatchVideoLevel && Game.robotSelectionHandler.gameObject.activeSelf);
		Assert.Equal(7, GameConstants.currentLevel);
	}

	[Fact]
	public void StoreAnswersUnpaidAndNothingUnlocks()
	{
		StartGame().PlayButtonClicked();
		var selection = Game.levelSelectionScript;
		// Without payment nothing is unlocked, and the button stays.
		selection.unloackAllButtonClicked();
		Assert.Equal(1, Pref(MyPlayerPrefs.LevelsUnlocked));
		Assert.True(selection.unlockAllButton.activeSelf);
		Assert.True(Locked(2));
	}
}
