// The start: the host's part. It registers the scenes, loads "Loading" and steps frames through one
// short walk with a player's inputs, printing each step's result in a line.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	static void Say(string step, string result) { Console.WriteLine("== " + step + ": " + result); }

	static string Progress()
	{
		// PlayerPrefs.GetInt answers 0 for a key that was never saved, so a first start shows 0
		// for both values unless something stored them during loading.
		return "LevelsUnlocked " + PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked) + ", coins " + PlayerPrefs.GetInt(MyPlayerPrefs.coins);
	}

	public static void Main()
	{
		Scenes.Register();
		SceneManager.LoadScene("Loading");
		Host.Run(0.5f);
		// GameManager is built only in MainScene, so this read depends on the Loading scene having
		// moved on to it within the half second just run.
		var gm = GameManager.instance;
		Say("first start", "scene " + Host.sceneName + ", main menu shown " + gm.mainMenu.activeSelf + ", " + Progress());

		gm.mainMenu.GetComponent<MainMenuHandler>().PlayButtonClicked();
		Host.Run(0.1f);
		// Child 0 of each level card is its Lock object, so an active Lock means the card is
		// locked.
		Say("Play", "level selection shown " + gm.levelSelectionScript.gameObject.activeSelf + ", card 1 locked " +
			gm.levelSelectionScript.levelCards.GetChild(1).GetChild(0).gameObject.activeSelf);

		gm.levelSelectionScript.LevelCardClicked(1);
		Host.Run(0.1f);
		Say("level 1's card", "robot selection shown " + gm.robotSelectionHandler.gameObject.activeSelf + ", currentLevel " + GameConstants.currentLevel);

		gm.robotSelectionHandler.SelectClicked();
		Host.Run(0.5f);
		// The HUD that carries GpUiManager is built inactive, so its instance is read only after
		// Select and the half second that follows.
		var ui = GpUiManager.instance;
		Say("robot 0, Select", "scene " + Host.sceneName + ", level " + LevelHandler.instance.levelModel.name + " playing with robot " + GameConstants.currentRobot);

		Host.Run(15);
		var objective = ui.objectiveDialogue.GetComponent<ObjectiveDialogueHandler>();
		Say("cutscene", "objective shown " + ui.objectiveDialogue.activeSelf + ": " + objective.objectiveTextField.text);

		objective.OkButtonClicked();
		Host.Run(1);
		Say("OK", "controls shown " + ui.commonControls[0].activeSelf + ", enemy bar " + ui.criminalCount.text);

		// Each enemy takes 100 damage, its CharacterDamage's starting hit points, so one call
		// kills it, raises EnemyKilled and destroys it; FindGameObjectsWithTag returns only active
		// objects, so criminals inside inactive levels are untouched.
		foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy"))
			enemy.GetComponent<CharacterDamage>().ApplyDamage(100, Vector3.zero, Vector3.zero, null, true, false, null, 0);
		Host.Run(6);
		Say("criminals killed", "level complete shown " + ui.levelCompleteDialogue.activeSelf + ", " + Progress());

		GameManager.instance.levelEndHandler.NextClicked();
		Host.Run(0.5f);
		// The instance is read again rather than reusing gm, so the checks below use whichever
		// GameManager is current after Next.
		gm = GameManager.instance;
		Say("Next", "level selection shown " + gm.levelSelectionScript.gameObject.activeSelf + ", card 2 locked " +
			gm.levelSelectionScript.levelCards.GetChild(2).GetChild(0).gameObject.activeSelf + ", " + Progress());
	}
}
