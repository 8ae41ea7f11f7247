using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the accident cutscene for delay seconds with cutscene 5's music, then enables the picking
/// spot and shows the objective.
/// </summary>
public class AccidentHandler : MonoBehaviour {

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
		StartCoroutine(AccidentScene());
	}

	IEnumerator AccidentScene()
	{
		cutSceneCam.SetActive(true);
		SoundManager.instance.SetCutScene5(true);
		yield return new WaitForSeconds(delay);
		cutSceneCam.SetActive(false);
		SoundManager.instance.SetCutScene5(false);
		pickingSpot.SetActive(true);

		if (ShowLevelObjective != null)
			ShowLevelObjective();
	}
}
