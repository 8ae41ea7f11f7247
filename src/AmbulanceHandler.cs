using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the ambulance cutscene for delay seconds with cutscene 1's music, then enables the picking
/// spot and shows the objective.
/// </summary>
public class AmbulanceHandler : MonoBehaviour {

	public GameObject cutSceneCam;
	public GameObject pickingSpot;
	public float delay;

	/// <summary>
	/// A static event, shared by all instances.
	/// </summary>
	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;

	void Start()
	{
		StartCoroutine(AmbulanceScene());
	}

	IEnumerator AmbulanceScene()
	{
		cutSceneCam.SetActive(true);
		SoundManager.instance.SetCutScene1(true);
		yield return new WaitForSeconds(delay);
		cutSceneCam.SetActive(false);
		SoundManager.instance.SetCutScene1(false);
		pickingSpot.SetActive(true);

		if (ShowLevelObjective != null)
			ShowLevelObjective();
	}
}
