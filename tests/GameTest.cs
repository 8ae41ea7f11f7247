// The tests' base: each test starts on a clean engine (PlayerPrefs, time, scenes) and clean
// GameConstants, loads the example's scenes and steps frames as the host does.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		foreach (var f in typeof(GameConstants).GetFields(BindingFlags.Public | BindingFlags.Static))
			f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		GameConstants.TotalLevels = 16;
		GameConstants.isFirstTime = true;
		InAppStore.paying = false;
		UnityEngine.Random.InitState(7);
		Scenes.Register();
	}

	protected static GameManager Game { get { return GameManager.instance; } }
	protected static GpUiManager Hud { get { return GpUiManager.instance; } }
	protected static SoundManager Sound { get { return SoundManager.instance; } }
	protected static AdManager Ads { get { return GameObject.Find("Ads_Manager").GetComponent<AdManager>(); } }
	protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }

	/// <summary>Loads a scene through SceneManager and steps the frame that loads it.</summary>
	protected static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Host.Step(0.05f);
	}

	/// <summary>MainScene with a level to play, as robot selection's Select leaves it.</summary>
	protected static void PlayLevel(int level, int robot = 0)
	{
		GameConstants.currentLevel = level;
		GameConstants.currentRobot = robot;
		GameConstants.PlayLevel = true;
		Load("MainScene");
	}

	/// <summary>Runs frames until the objective dialog shows (its scenario's cutscene is over), then OK.</summary>
	protected static void ToControls()
	{
		for (int i = 0; i < 800 && !Hud.objectiveDialogue.activeSelf; i++) Host.Step(0.05f);
		Assert.True(Hud.objectiveDialogue.activeSelf);
		Hud.objectiveDialogue.GetComponent<ObjectiveDialogueHandler>().OkButtonClicked();
	}

	protected static void Kill(GameObject enemy)
	{
		enemy.GetComponent<CharacterDamage>().ApplyDamage(100, Vector3.zero, Vector3.zero, null, true, false, null, 0);
	}

	protected static void Enter(GameObject trigger, GameObject who)
	{
		trigger.SendMessage("OnTriggerEnter", who.GetComponent<Collider>());
	}
}
