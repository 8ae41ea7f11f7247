using System.Collections;
using UnityEngine;

/// <summary>
/// A scenario cutscene: camera and music on for delay seconds, then both off, the picking spot on
/// and the objective shown. Each scenario plays its own music and raises its own static event.
/// </summary>
public abstract class ScenarioCutScene : MonoBehaviour {

	public GameObject cutSceneCam;
	public GameObject pickingSpot;
	public float delay;

	void Start()
	{
		StartCoroutine(CutScene());
	}

	IEnumerator CutScene()
	{
		cutSceneCam.SetActive(true);
		SetMusic(true);
		yield return new WaitForSeconds(delay);
		cutSceneCam.SetActive(false);
		SetMusic(false);
		pickingSpot.SetActive(true);
		RaiseObjective();
	}

	protected abstract void SetMusic(bool play);

	protected abstract void RaiseObjective();
}
