/*
 * Plays a cut scene in which a walking figure is struck. Start collects the figure's spline mover
 * and Animator and runs PersonHit. PersonHit waits walkingDelay, moves the figure for hitDelay
 * seconds, then stops it with a stumble animation and halts the wheel animations. Six seconds
 * later it hides the cut-scene camera and the walker, shows the pick-up spot and the injured
 * figure, raises ShowLevelObjective, and re-enables the traffic car.
 */
using UnityEngine;
using System.Collections;

public class PersonHitHandler : MonoBehaviour
{

	#region DelegatesDeclaration

	public delegate void ShowObjective();

	#endregion

	#region DelegesCreation

	public static event ShowObjective ShowLevelObjective;

	#endregion

	#region CustomMembers

	public GameObject walkingPerson;
	public GameObject pickingSpot;
	public GameObject cutSceneCam;

	public Animation[] wheelAnims;
	public float hitDelay;
	public float walkingDelay;

	Animator walk;
	SWS.splineMove walkingPersonMovement;

	public GameObject realInjuredPerson;
	public GameObject trafficCar;

	#endregion

	void Awake()
	{

		// Hidden in Awake so it stays off during the whole cut scene; PersonHit turns it back on
		// only after the objective event.
		trafficCar.SetActive (false);
	}

	void Start()
	{
		walkingPersonMovement = walkingPerson.GetComponent<SWS.splineMove> ();
		walk = walkingPerson.GetComponent<Animator> ();
		StartCoroutine (PersonHit ());
	}


	IEnumerator PersonHit()
	{
		SoundManager.instance.SetCutScene4 (true);
		yield return new WaitForSeconds (walkingDelay);
		walkingPersonMovement.StartMove ();
		yield return new WaitForSeconds (hitDelay);
		walkingPersonMovement.Stop ();
		SoundManager.instance.PlayOuchSound ();
		walk.SetBool ("Stumble", true);

		for (int i = 0; i < wheelAnims.Length; i++) {
			wheelAnims [i].Stop ();
		}

		yield return new WaitForSeconds (6);
		cutSceneCam.SetActive (false);
		pickingSpot.SetActive (true);
		realInjuredPerson.SetActive (true);
		walkingPerson.SetActive (false);
		SoundManager.instance.SetCutScene4 (false);
		if (ShowLevelObjective != null) {
			ShowLevelObjective ();
		}

		trafficCar.SetActive (true);
	}
}
