/*
 * Plays an explosion cut scene. BlastHandler starts the cut-scene music, shows the explosion and
 * swaps the repaired car for the damaged one. After five seconds it shows the pick-up spot, turns
 * off the cut-scene camera and music, and raises ShowLevelObjective. Start runs it once.
 * last_waypoint_event shows exp_1, hides the bomber and runs it again, so the objective event can
 * be raised twice.
 */
using UnityEngine;
using System.Collections;
using SWS;

public class petrolPumpBlastHandler : MonoBehaviour
{
	#region DelegatesCreation

	public delegate void ShowObjective();

	/// <summary>
	/// Separate from PersonHitHandler.ShowLevelObjective despite the same delegate shape, so a
	/// listener must subscribe to each one.
	/// </summary>
	public static event ShowObjective ShowLevelObjective;

	#endregion

	#region CustomMembers

	public GameObject explosionParticles;
	public GameObject repairedCar;
	public GameObject damagedCar;
	public GameObject pickingSpot;
	public GameObject cutSceneCam;
	public GameObject exp_1;
	public GameObject petrol_worker;
	public Animator anim;
    public GameObject bomber;

    #endregion

    #region UnityCallbackFunctions

    void Start()
	{
		StartCoroutine (BlastHandler ());
	}

    IEnumerator BlastHandler()
    {
        SoundManager.instance.SetCutScene2(true);

        explosionParticles.SetActive(true);
        SoundManager.instance.PlayBlastSound();
        damagedCar.SetActive(true);
        repairedCar.SetActive(false);
        yield return new WaitForSeconds(5f);

        pickingSpot.SetActive(true);
        cutSceneCam.SetActive(false);
        SoundManager.instance.SetCutScene2(false);
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }

    public void last_waypoint_event()
    {
        exp_1.SetActive(true);
        bomber.SetActive(false);
        StartCoroutine(BlastHandler());
    }
	#endregion

}
