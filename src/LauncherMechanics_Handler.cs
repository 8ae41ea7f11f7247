/*
 * Fires a rocket from a button press: the rocket button is disabled through SetRocketButton, the
 * rocket is spawned 1 s later with its launch sound and the button is re-enabled 10 s after the
 * click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LauncherMechanics_Handler : MonoBehaviour {

    public delegate void SetRocketFireButton(bool check);
    public static event SetRocketFireButton SetRocketButton;
    public GameObject rocketSpawn_Point;
    public GameObject rocket;

	/// <summary>
	/// Both coroutines start together, so the 10 s cooldown is counted from the click, not from the
	/// launch.
	/// </summary>
	public void rocketLauncher_Clicked()
    {
        if (SetRocketButton != null)
            SetRocketButton(false);
        StartCoroutine(activeRocketButton());
        StartCoroutine(delayedRocketFire());
    }

    IEnumerator activeRocketButton()
    {
        yield return new WaitForSeconds(10f);
        if (SetRocketButton != null)
            SetRocketButton(true);
    }

    IEnumerator delayedRocketFire()
    {
        SoundManager.instance.SetRocketFiredSound(true);
        yield return new WaitForSeconds(1f);
        // The rocket takes the prefab's own rotation, not the spawn point's.
        Instantiate(rocket, rocketSpawn_Point.transform.position, rocket.transform.rotation);
    }
}
