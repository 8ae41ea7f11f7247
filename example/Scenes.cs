// The example's scenes: they stand in for the Unity scenes "Loading" and "MainScene", built from
// blank placeholders as a scene's saved objects and references would be. Only what the game's
// jobs read is set by hand; Fill gives every other unset inspector field a fresh placeholder.
using System;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder creates its scene's objects directly; a component's hand-set references are
/// assigned before the Fill call that follows them, and Fill skips any field already set, so those
/// references are kept.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Levels are indexed 0 to 20; the handler arrays below must reach index 20, which battles[20]
	/// uses.
	/// </summary>
	public const int Levels = 21;

	public static void Register()
	{
		Host.RegisterScene("Loading", Loading);
		Host.RegisterScene("MainScene", MainScene);
	}

	#region Helpers

	/// <summary>
	/// The tag is given at creation, and the active flag is applied last, after the parent and the
	/// components.
	/// </summary>
	public static GameObject Obj(string name, bool active = true, GameObject parent = null, string tag = "Untagged", params Type[] components)
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.SetParent(parent.transform);
		foreach (var type in components) go.AddComponent(type);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Values the caller assigns after Add replace any placeholder that Fill put there.
	/// </summary>
	public static T Add<T>(string name, bool active = true, GameObject parent = null, string tag = "Untagged") where T : Component
	{
		return Fill(Obj(name, active, parent, tag, typeof(T)).GetComponent<T>());
	}

	/// <summary>
	/// A type qualifies when it is GameObject, or when it derives from UnityEngine.Object and has a
	/// namespace. Engine types such as Transform or AudioSource, and namespaced types such as
	/// SWS.splineMove, qualify; the game's behaviours declared without a namespace, such as
	/// GpUiManager, do not.
	/// </summary>
	static bool Fillable(Type t)
	{
		return t == typeof(GameObject) || (t.Namespace != null && typeof(UnityEngine.Object).IsAssignableFrom(t));
	}

	/// <summary>
	/// Components get their own inactive object named after the field. Any other asset type is
	/// built through a constructor taking the name; Activator.CreateInstance throws if the type has
	/// none.
	/// </summary>
	static object Placeholder(Type t, string name)
	{
		if (t == typeof(GameObject)) return Obj(name, false);
		if (typeof(Component).IsAssignableFrom(t)) return Obj(name, false, null, "Untagged", t).GetComponent(t);
		return Activator.CreateInstance(t, name);
	}

	/// <summary>Gives each unset public field of an engine or asset type (arrays: six of them) a fresh
	/// inactive placeholder; the game's own behaviours and plain values are left to be set by hand.</summary>
	public static T Fill<T>(T c) where T : Component
	{
		// BindingFlags.Instance leaves static fields such as SoundManager.instance alone, and
		// private fields are never reached.
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			var value = f.GetValue(c);
			// UnityEngine.Object overloads ==, so an object that compares equal to null, such as a
			// destroyed one, counts as unset and is replaced.
			if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
			if (Fillable(f.FieldType))
				f.SetValue(c, Placeholder(f.FieldType, f.Name));
			else if (f.FieldType.IsArray && Fillable(f.FieldType.GetElementType()))
			{
				// A field named x gets elements x0 to x5. An array that is already set is kept as
				// it is, even when it is empty or holds nulls, because only the field itself is
				// tested for null.
				var array = Array.CreateInstance(f.FieldType.GetElementType(), 6);
				for (int i = 0; i < 6; i++) array.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + i), i);
				f.SetValue(c, array);
			}
		}
		return c;
	}

	static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A body with a figure as child 1, as the spots' handlers expect.</summary>
	static GameObject Spot(string name, GameObject parent, params Type[] components)
	{
		// The spot is built inactive, so it stays hidden until a handler turns it on; Marker
		// becomes child 0 and Figure child 1.
		var spot = Obj(name, false, parent, "Untagged", components);
		Obj("Marker", true, spot);
		Obj("Figure", true, spot, "Untagged", typeof(SkinnedMeshRenderer));
		// A trigger collider makes the player's entry raise OnTriggerEnter, which handlers such as
		// DropPerson check for the Player tag.
		spot.AddComponent<Collider>().isTrigger = true;
		return spot;
	}

	/// <summary>A pick-up spot whose final spot completes the level (or, with DropPerson, drops).</summary>
	public static PickUpHandler PickUp(GameObject parent, Type finalSpot)
	{
		var pick = Spot("PickUpSpot", parent, typeof(PickUpHandler)).GetComponent<PickUpHandler>();
		// The final spot is named after its type, for example "DropPerson", and is built inactive
		// as a sibling of the pick-up spot under the same level.
		pick.finalSpot = Spot(finalSpot.Name, parent, finalSpot);
		return Fill(pick);
	}

	public static GameObject Enemy(string name, GameObject parent, float x)
	{
		// Criminal i is placed at x = 20 + 5i, so Criminal0 stands at (20, 0, 30) and Criminal1 at
		// (25, 0, 30).
		var enemy = At(Obj(name, true, parent, "Enemy", typeof(CharacterDamage), typeof(NPCAttack), typeof(Collider)), x, 0, 30);
		Obj("DamageArea", true, enemy, "Untagged", typeof(RocketDamage_AreaHandler), typeof(Collider));
		// The DamageArea was the enemy's first child, so GetChild(0) returns it.
		enemy.transform.GetChild(0).GetComponent<RocketDamage_AreaHandler>().isEnemy = true;
		// SetParent keeps a child's world position by default, which leaves the new area at the
		// origin; this line moves it onto its enemy.
		enemy.transform.GetChild(0).position = enemy.transform.position;
		return enemy;
	}

	static GameObject Criminals(string name, GameObject parent, int count, bool active = true)
	{
		// With active false the whole group stays hidden; TriosLevelHandler.ShowCriminals turns
		// its MoreCriminals group on after the drop.
		var group = Obj(name, active, parent);
		for (int i = 0; i < count; i++) Enemy("Criminal" + i, group, 20 + 5 * i);
		return group;
	}

	static GameObject Button(string name, bool active = true, GameObject parent = null)
	{
		return Obj(name, active, parent, "Untagged", typeof(Button), typeof(Animation));
	}

	#endregion

	public static void Loading()
	{
		Obj("Ads_Manager", true, null, "Untagged", typeof(AdManager));
		Add<LoadingHandler>("Loading");
	}

	public static void MainScene()
	{
		// SoundManager is created first in the scene, and the cutscene handlers reach it through
		// SoundManager.instance.
		Add<SoundManager>("SoundManager");
		Obj("Ads_Manager", true, null, "Untagged", typeof(AdManager));
		var gm = Add<GameManager>("GameManager");
		var levelEnd = Obj("LevelEnd", true, null, "Untagged", typeof(LevelEndHandler));
		Obj("RocketDistraction", true, null, "RocketDistraction");

		#region Menus

		var mainMenu = Obj("MainMenu", false, null, "Untagged", typeof(MainMenuHandler));
		var menu = mainMenu.GetComponent<MainMenuHandler>();
		menu.settingsDialogue = Add<settings>("Settings", false).gameObject;
		menu.rateUsDialogue = Obj("RateUs", false, null, "Untagged", typeof(RateUsHandler));

		var levelSelection = Obj("LevelSelection", false, null, "Untagged", typeof(LevelSelectionScript));
		var selection = levelSelection.GetComponent<LevelSelectionScript>();
		var levelSelectionCam = Obj("LevelSelectionCam", false);
		selection.levelCards = Obj("LevelCards", true, levelSelection).transform;
		// The loop builds Card0 to Card20, each with an active Lock as child 0, so every card
		// starts out locked.
		for (int i = 0; i < Levels; i++) Obj("Lock", true, Obj("Card" + i, true, selection.levelCards.gameObject));
		selection.unlockAllButton = Obj("UnlockAllLevels", true, levelSelection);
		selection.simpleLevels = Obj("SimpleLevels", true, levelSelection);
		selection.contractLevels = Obj("ContractLevels", false, levelSelection);
		menu.levelSelection = levelSelection;

		var robotSelection = Obj("RobotSelection", false, null, "Untagged", typeof(RobotSelectionHandler));
		var robots = robotSelection.GetComponent<RobotSelectionHandler>();
		// Each stat array has five entries, one for each robot index 0 to 4; robot 0 costs 0,
		// which is the robot Program selects.
		robots.staminaDetails = new[] { 0.4f, 0.5f, 0.6f, 0.8f, 1f };
		robots.healthDetails = new[] { 0.5f, 0.6f, 0.7f, 0.8f, 1f };
		robots.energyDetails = new[] { 0.3f, 0.5f, 0.6f, 0.7f, 0.9f };
		robots.powerDetails = new[] { 0.4f, 0.5f, 0.7f, 0.8f, 1f };
		robots.costDetails = new[] { 0, 300, 600, 1000, 1500 };
		// Each name must match a public field of RobotSelectionHandler exactly as it is spelled
		// there; GetField returns null for any other name, and SetValue then throws.
		foreach (var name in new[] { "selectButton", "buyButton", "unloackAllButton", "rightArrow", "leftArrow", "backButton", "yesButton", "noButton", "okButton", "watchVideoButton" })
			typeof(RobotSelectionHandler).GetField(name).SetValue(robots, Button(name, true, robotSelection));
		robots.levelSelection = levelSelection;
		robots.levelSelectionCam = levelSelectionCam;
		Fill(robots);
		selection.robotSelection = robotSelection;
		Fill(selection);
		Fill(menu);

		gm.mainMenu = mainMenu;
		gm.ssDetails = new[] { levelSelection, levelSelectionCam };
		gm.levelSelectionScript = selection;
		gm.robotSelectionHandler = robots;
		gm.levelEndHandler = levelEnd.GetComponent<LevelEndHandler>();

		#endregion

		#region Player, cameras and weapons

		var mainCam = Obj("MainCamera", false, null, "Untagged", typeof(ShakeCamera));
		var thirdPersonCamera = Obj("ThirdPersonCamera", false, null, "Untagged", typeof(ShakeCamera));
		// The robot carries the Player tag, which the drop and tutorial triggers test for.
		var robot = Obj("Robot", false, null, "Player", typeof(HeroCtrl), typeof(HeroControllerExtension), typeof(HeroCamera), typeof(Animator), typeof(Collider));
		var hero = robot.GetComponent<HeroControllerExtension>();
		// The chained assignment sets totalHealth and healthLeft both to 100.
		hero.healthLeft = hero.totalHealth = 100;
		var punchingCharacter = Obj("PunchingCharacter", false, null, "Player", typeof(Animator), typeof(Collider));

		var miniGun = Add<MiniGun_FireScript_Handler>("MiniGun", false);
		At(Obj("Muzzle", true, miniGun.gameObject), 0, 0, 10);
		miniGun.startPosition = Obj("GunStart").transform;
		miniGun.gun_object = Obj("GunBarrel", true, null, "Untagged", typeof(Animation));
		miniGun.cam = mainCam.GetComponent<ShakeCamera>();
		miniGun.emptyshells = Host.Asset(Obj("EmptyShell", true, null, "Untagged", typeof(ShellRemover_Handler), typeof(Rigidbody)));
		Fill(miniGun);

		var launcher = Obj("RocketLauncher", false, null, "Launcher", typeof(LauncherMechanics_Handler)).GetComponent<LauncherMechanics_Handler>();
		var rocket = Obj("Rocket", true, null, "Rocket", typeof(HomingMissile_Launcher), typeof(MeshRenderer), typeof(Collider));
		rocket.GetComponent<HomingMissile_Launcher>().explosion = Host.Asset(Obj("Explosion"));
		launcher.rocket = Host.Asset(rocket);
		Fill(launcher);

		hero.miniGun = miniGun.gameObject;
		hero.rocketLauncher = launcher.gameObject;
		Fill(hero);

		gm.mainCam = mainCam;
		gm.thirdPersonCamera = thirdPersonCamera;
		gm.character = robot;
		gm.punchingCharacter = punchingCharacter;

		#endregion

		#region Levels

		var levelHandler = Obj("LevelHandler", false, null, "Untagged", typeof(LevelHandler));
		var models = new LevelModel[Levels];
		for (int i = 0; i < Levels; i++)
		{
			var model = Obj("Level" + i, false, levelHandler, "Untagged", typeof(LevelModel)).GetComponent<LevelModel>();
			// Each level's start point sits at (0, 0, -5) and its picking point at (10, 0, 10),
			// relative to the world origin.
			model.startPosition = At(Obj("Start" + i, true, model.gameObject), 0, 0, -5).transform;
			model.pickingPosition = At(Obj("PickPoint" + i, true, model.gameObject), 10, 0, 10).transform;
			models[i] = model;
		}
		var hiests = new HiestHandler[Levels];
		var trios = new TriosLevelHandler[Levels];
		var battles = new RobotBattleHandler[Levels];
		// The loop starts at 1 because level 0 is the tutorial, which is set up after it.
		for (int i = 1; i < Levels; i++)
		{
			var model = models[i];
			var level = model.gameObject;
			// Since && binds tighter than ||, the dual levels are 8, 10 and 12 to 16. Shooting
			// levels are 1 and 17 to 20, fighting is 9, and the rest are rescue levels: 2 to 7 and
			// 11. For example, 11 is none of the first three, so it is a rescue level and falls
			// through to Scenario's default case.
			bool dual = i == 8 || i == 10 || i >= 12 && i <= 16;
			model.isDualLevel = dual;
			model.isShootingLevel = i == 1 || i > 16;
			model.isFightingLevel = i == 9;
			model.isRescueLevel = !dual && !model.isShootingLevel && !model.isFightingLevel;
			// Shooting and dual levels expect two criminals, which matches the two that each
			// Criminals call builds for them.
			model.criminalCount = model.isShootingLevel || dual ? 2 : 0;
			model.objectiveText = dual ? "Kill the criminals, then rescue the hostage" : model.isShootingLevel ? "Kill the criminals"
				: model.isFightingLevel ? "Beat the thugs" : "Rescue the injured person";
			if (i == 1 || i == 8 || i == 10 || i == 12 || i == 13)
			{
				var hiest = Add<HiestHandler>("Hiest", true, level);
				hiest.delayTime = 3;
				hiest.isDualLevel = dual;
				hiest.realCriminals = Criminals("Criminals", level, 2);
				// Only dual heist levels (8, 10, 12 and 13) get a pick-up spot; level 1 has
				// criminals only.
				if (dual) hiest.pickingPosition = PickUp(level, typeof(FinalSpotHandler)).gameObject;
				hiests[i] = Fill(hiest);
			}
			else if (i >= 14 && i <= 16)
			{
				// Levels 14 to 16 get two visible criminals here, plus a second group, built
				// inactive, that appears only after the drop.
				Criminals("Criminals", level, 2);
				var trio = Add<TriosLevelHandler>("Trios", true, level);
				trio.delayTime = 3;
				trio.pickingPosition = PickUp(level, typeof(DropPerson)).gameObject;
				trio.criminals = Criminals("MoreCriminals", level, 2, false);
				trios[i] = Fill(trio);
			}
			else if (i > 16)
			{
				var battle = Obj("RobotBattle", true, level, "Untagged", typeof(RobotBattleHandler)).GetComponent<RobotBattleHandler>();
				// The enemy prefab is built with no parent, so it belongs to no level.
				battle.enemyPrefab = Host.Asset(Enemy("EnemyRobot", null, 0));
				battle.minimumEnemiesToSpawn = 2;
				battle.maximumEnemiesToSpawn = 4;
				battle.lastSpawnPosition = new int[3];
				battle.newPositions = new int[3];
				battle.group2ActiveTime = 1;
				battle.cutSceneLength = 2;
				battles[i] = Fill(battle);
			}
			else if (i == 9)
			{
				// The two thugs are plain Enemy-tagged objects without CharacterDamage;
				// enemiesCount matches their number.
				model.enemiesCount = 2;
				for (int k = 0; k < 2; k++) Obj("Thug" + k, true, level, "Enemy");
				// Fill gives this handler a placeholder pickingSpot, because no pick-up spot is
				// built for level 9.
				Add<BeatingInnocenthandler>("BeatingInnocent", true, level).delay = 3;
			}
			else
				Scenario(i, level, PickUp(level, typeof(FinalSpotHandler)).gameObject);
		}
		// The tutorial's end trigger sits in level 0; the player entering it ends the tutorial.
		Add<TutorialHandler>("TutorialEnd", true, models[0].gameObject).gameObject.AddComponent<Collider>().isTrigger = true;
		models[0].objectiveText = "Learn to fly";

		gm.levelHandler = levelHandler;

		#endregion

		#region HUD and gameplay

		var hud = Obj("HUD", false, null, "Untagged", typeof(GpUiManager));
		var ui = hud.GetComponent<GpUiManager>();
		ui.commonControls = new GameObject[6];
		// There are six common controls, all built inactive; only control 0 gets a SimpleJoystick,
		// and it is the one Program checks after OK.
		for (int i = 0; i < 6; i++) ui.commonControls[i] = Obj("CommonControl" + i, false, hud);
		ui.commonControls[0].AddComponent<SimpleJoystick>();
		ui.images = new[] { Obj("Image0", true, hud, "Untagged", typeof(Image)), Obj("Image1", true, hud, "Untagged", typeof(Image)) };
		ui.player = robot;
		ui.timeDecreaseAmount = 0.01f;
		ui.staminaIncreaseAmount = 0.1f;
		ui.staminaDecreaseAmount = 0.05f;
		ui.thirdPersonJoystick = Obj("ThirdPersonJoystick", true, hud, "Untagged", typeof(InvectorJoystick));
		ui.shield = Obj("Shield", true, hud, "Untagged", typeof(Animator));
		ui.objectiveDialogue = Add<ObjectiveDialogueHandler>("ObjectiveDialogue", false, hud).gameObject;
		var pause = Add<PauseHandler>("PauseDialogue", false, hud);
		pause.thirdPersonJoystick = ui.thirdPersonJoystick;
		ui.pauseDialogue = pause.gameObject;
		Fill(ui);

		var gp = Obj("GamePlay", false, null, "Untagged", typeof(GamePlayManager)).GetComponent<GamePlayManager>();
		gp.myPlayer = robot;
		gp.punchingCharacter = punchingCharacter;
		gp.playerCam = mainCam;
		gp.thirdPersonCamera = thirdPersonCamera;
		gp.miniGunFireHandler = miniGun;
		gp.rocketLauncherHandler = launcher;
		gp.gpUiManager = ui;
		gp.personSwitchingHandler = Add<PersonSwitchingHandler>("PersonSwitching");
		gp.levelHandler = levelHandler.GetComponent<LevelHandler>();
		// Each index used here was filled above; a slot left null would stay null even after
		// Fill(gp), because Fill skips the game's own handler types.
		gp.policeHiestHandler = hiests[8];
		gp.museumHiestHandler = hiests[10];
		gp.streetTerrorHiestHandler = hiests[12];
		gp.roofTopHiestHandler = hiests[13];
		gp.criminalOnLoose = trios[14];
		gp.warDogs = trios[15];
		gp.killingSpree = trios[16];
		gp.robotBattleHandler = battles[17];
		gp.prisonEscapeHandler = battles[18];
		gp.gangChaosHandler = battles[19];
		gp.scientificExperimentHandler = battles[20];
		Fill(gp);

		gm.gpUiManager = hud;
		gm.gpManager = gp.gameObject;
		// GameManager is filled last, after every reference it should keep has been assigned.
		Fill(gm);

		#endregion
	}

	/// <summary>The rescue levels' cutscenes, each with its own actors.</summary>
	static void Scenario(int level, GameObject parent, GameObject spot)
	{
		// In each case, spot is the inactive pick-up spot; a handler built on ScenarioCutScene
		// turns it on once its delay has passed.
		switch (level)
		{
			case 2:
				var kidnap = Add<KidnapedSceneHandler>("Kidnap", true, parent);
				kidnap.man = Obj("Man", false, parent, "Untagged", typeof(Animator));
				kidnap.JokerCar = Obj("JokerCar", true, parent, "Untagged", typeof(SWS.splineMove), typeof(Animation)).GetComponent<SWS.splineMove>();
				kidnap.pickingSpot = spot;
				Fill(kidnap);
				break;
			case 3:
				// This handler is built inactive and is activated only after its fields are set
				// and filled, so its startup code runs with walkingPerson and pickingSpot already
				// in place.
				var hit = Add<PersonHitHandler>("PersonHit", false, parent);
				hit.walkingPerson = Obj("WalkingPerson", true, parent, "Untagged", typeof(SWS.splineMove), typeof(Animator));
				hit.walkingDelay = hit.hitDelay = 1;
				hit.pickingSpot = spot;
				Fill(hit).gameObject.SetActive(true);
				break;
			case 4:
				var fire = Add<RoofTopFireHandler>("RoofTopFire", true, parent);
				fire.delay = 3;
				fire.pickingPoint = spot;
				Fill(fire);
				break;
			case 5:
				var blast = Add<petrolPumpBlastHandler>("PetrolPumpBlast", true, parent);
				blast.pickingSpot = spot;
				Fill(blast);
				break;
			case 6:
				var push = Add<PushPerson_RoofTop>("PushPerson", true, parent);
				push.man = Obj("Man", true, parent, "Untagged", typeof(Animator), typeof(Rigidbody));
				push.pickingSpot = spot;
				Fill(push);
				break;
			case 7:
				// No further Fill is needed here: Add already gave cutSceneCam a placeholder,
				// which ScenarioCutScene switches on and off.
				var accident = Add<AccidentHandler>("Accident", true, parent);
				accident.delay = 3;
				accident.pickingSpot = spot;
				break;
			default:
				var ambulance = Add<AmbulanceHandler>("Ambulance", true, parent);
				ambulance.delay = 3;
				ambulance.pickingSpot = spot;
				break;
		}
	}
}
