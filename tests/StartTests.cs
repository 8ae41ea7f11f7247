using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void LoadingHandsOnToTheMainMenuOnFirstStart()
	{
		Load("Loading");
		Assert.Equal(new[] { "HideBanner" }, Ads.shown);
		Host.Run(0.1f);
		Assert.Equal("MainScene", Host.sceneName);
		Assert.True(Game.mainMenu.activeSelf);
		Assert.True(GameConstants.gameJustStarted);
		Assert.Equal(1, Pref(MyPlayerPrefs.LevelsUnlocked));
	}
}
