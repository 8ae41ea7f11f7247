/*
 * Reads the setup for GameConstants.currentLevel from the LevelModel on the child with that index,
 * and announces it through static events on a timed schedule. OnEnable copies the model's flags
 * and starts two coroutines. At 2 seconds, AddDelay raises the level type and the pick-up or
 * enemy-count events. At 9 seconds, SetGame shows weapons for shooting and dual levels and
 * activates the level object. At 11 seconds, SetStartPosition fires. Events with no listeners at
 * those moments are skipped, so subscribers must register first.
 */
using UnityEngine;
using System.Collections;

public class LevelHandler : MonoBehaviour
{
	#region CustomMembers

	public LevelModel levelModel;
	public LevelModel robotBattleLevelModel;

	private int currentLevel;
	private bool isShootingLevel;
	private bool isRescueLevel;
	private bool isDualLevel;
	private bool isFightingLevel;

	private string objectiveText;
	private Transform startPosition;
	private Transform pickUpPosition;
	private int criminalsToKill;

	/// <summary>
	/// Set only by the first Awake; a later LevelHandler leaves the existing reference in place.
	/// </summary>
	public static LevelHandler instance;

	#endregion

	#region DelegateDeclaration

	/// <summary>
	/// Receives 1 for shooting, 2 for rescue, 3 for dual and 4 for fighting, as raised in AddDelay.
	/// </summary>
	public delegate void LevelType(int type);

	public delegate void StartPosition(Transform startPoint);

	public delegate void PickingUpPosition(Transform pickPoint);

	public delegate void RobotWeapons();

	public delegate void EnemiesToKill(int enemyToKill);

	public delegate void LevelObjectiveText(string text);

	#endregion

	#region EventsCreation

	public static event LevelType SetLevelType;

	public static event LevelObjectiveText SetLevelObjectiveText;

	public static event RobotWeapons ShowWeaponary;

	public static event StartPosition SetStartPosition;

	public static event PickingUpPosition SetPickUpPosition;

	public static event EnemiesToKill SetEnemiesToKill;

	#endregion

	#region UnityCallbackFunctions

	public void Awake()
	{
		
		if (instance == null) {
			instance = this;
		}

	}

	void OnEnable()
	{
		
		currentLevel = GameConstants.currentLevel;

		// Levels past TotalLevels are only logged here; they still load from the child at that
		// index below.
		if (currentLevel > GameConstants.TotalLevels) {
			Debug.Log ("PlayingWarRobots");
		}

		// The child index equals the level number, so the children must be ordered by level; an
		// index past the child count makes GetChild throw.
		levelModel = transform.GetChild (currentLevel).GetComponent<LevelModel> ();
		startPosition = levelModel.startPosition;

		isShootingLevel = levelModel.isShootingLevel;
		isRescueLevel = levelModel.isRescueLevel;
		isDualLevel = levelModel.isDualLevel;
		isFightingLevel = levelModel.isFightingLevel;

		objectiveText = levelModel.objectiveText;


		StartCoroutine (AddDelay ());
		StartCoroutine (StartGamePlay ());


	}

	IEnumerator StartGamePlay()
	{
		yield return new WaitForSeconds (7f);
		StartCoroutine (SetGame ());
	}

	IEnumerator AddDelay()
	{
		yield return new WaitForSeconds (2f);

		// Each true flag raises its own call, so a model with two flags set sends two level types,
		// in the order 1 to 4.
		if (SetLevelType != null) {

			if (isShootingLevel) {
				
				SetLevelType (1);
				                 
			}

			if (isRescueLevel) {
				
				SetLevelType (2);
			}

			if (isDualLevel) {
				
				SetLevelType (3);
			}

			if (isFightingLevel) {

				SetLevelType (4);
			}

		}

		// Pick-up and enemy-count events go out only for levels up to TotalLevels; beyond that,
		// only the level type is sent.
		if (GameConstants.currentLevel <= GameConstants.TotalLevels) {
			SetPickingPosition ();
		}
	}

	/// <summary>
	/// Rescue levels send the pick-up point, and shooting levels send the enemy count. Dual levels
	/// send both. Fighting levels store the count without raising anything. Rescue wins if several
	/// flags are set.
	/// </summary>
	void SetPickingPosition()
	{
		if (isRescueLevel) {
			pickUpPosition = levelModel.pickingPosition;
			if (SetPickUpPosition != null) {
				SetPickUpPosition (pickUpPosition);
			}
		} else
		if (isShootingLevel || isDualLevel) {
			
			criminalsToKill = levelModel.criminalCount;

			if (isDualLevel) {
				pickUpPosition = levelModel.pickingPosition;
				if (SetPickUpPosition != null) {
					SetPickUpPosition (pickUpPosition);
				}
			}

			if (SetEnemiesToKill != null) {
				SetEnemiesToKill (criminalsToKill);
			}
		} 

		else if (isFightingLevel) {
			criminalsToKill = levelModel.criminalCount;
		}
	}

	IEnumerator SetGame()
	{
		yield return new WaitForSeconds (2f);

		if (isShootingLevel || isDualLevel) {
			if (ShowWeaponary != null) {
				ShowWeaponary ();
			}
		}

		// Activating the level object lets its LevelModel's Start run, and Start reads
		// LevelHandler.instance.levelModel, so this field is assigned before SetActive.
		levelModel = transform.GetChild (currentLevel).GetComponent<LevelModel> ();
		 levelModel.gameObject.SetActive (true);
		StartCoroutine("spawn");
	}

	/// <summary>
	/// Not part of the timed schedule; it sends the text copied in OnEnable, so a call before
	/// OnEnable sends null.
	/// </summary>
	public void SetObjectiveText()
	{
		if (SetLevelObjectiveText != null) {
			SetLevelObjectiveText (objectiveText);
		}
	}

	void SpawnAtStartPosition()
	{
		if (SetStartPosition != null) {
			SetStartPosition (startPosition);
		}
	}

	IEnumerator spawn()
	{
		yield return new WaitForSeconds(2f);
		SpawnAtStartPosition ();
	}

	#endregion

}
