using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the beating-an-innocent cutscene for delay seconds with cutscene 4's music, then enables
/// the picking spot and shows the objective.
/// </summary>
public class BeatingInnocenthandler : MonoBehaviour {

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
		StartCoroutine(BeatingScene());
	}

	IEnumerator BeatingScene()
	{
		cutSceneCam.SetActive(true);
		SoundManager.instance.SetCutScene4(true);
		yield return new WaitForSeconds(delay);
		cutSceneCam.SetActive(false);
		SoundManager.instance.SetCutScene4(false);
		pickingSpot.SetActive(true);

		if (ShowLevelObjective != null)
			ShowLevelObjective();
	}
}
