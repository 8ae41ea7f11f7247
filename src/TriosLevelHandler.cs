using System.Collections;
using UnityEngine;

/// <summary>
/// Levels 14 to 16: plays the cutscene, then shows the objective; after the kills it opens the
/// picking position, and after the drop it lets the criminals out and completes the level once
/// they are all dead.
/// </summary>
public class TriosLevelHandler : MonoBehaviour {

	public GameObject cutSceneCam;
	public GameObject pickingPosition;
	public GameObject criminals;
	public float delayTime;

	private int criminalsLeft;

	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;

	public delegate void ExitPickingPosition();
	public static event ExitPickingPosition OnExitPickingPosition;

	public delegate void PickingUpPosition(Transform pickPoint);
	public static event PickingUpPosition SetPickUpPosition;

	private void OnEnable()
	{
		CharacterDamage.EnemyKilled += CriminalKilled;
		StartCoroutine(TriosCutScene());
	}

	private void OnDisable()
	{
		CharacterDamage.EnemyKilled -= CriminalKilled;
	}

	IEnumerator TriosCutScene()
	{
		SoundManager.instance.SetCutScene9(true);
		cutSceneCam.SetActive(true);
		yield return new WaitForSeconds(delayTime);
		cutSceneCam.SetActive(false);
		SoundManager.instance.SetCutScene9(false);

		if (ShowLevelObjective != null)
			ShowLevelObjective();
	}

	/// <summary>
	/// Called by GamePlayManager when the last criminal dies; listeners get the spot's transform as
	/// the place to stand for the pick-up.
	/// </summary>
	public void ShowPickingPosition()
	{
		pickingPosition.SetActive(true);

		if (SetPickUpPosition != null)
			SetPickUpPosition(pickingPosition.transform);
	}

	/// <summary>
	/// Called by GamePlayManager when the person is dropped.
	/// </summary>
	public void ShowCriminals()
	{
		criminals.SetActive(true);
		criminalsLeft = criminals.transform.GetComponentsInChildren<CharacterDamage>().Length;

		if (OnExitPickingPosition != null)
			OnExitPickingPosition();
	}

	/// <summary>
	/// Counts only the deaths after ShowCriminals; the last criminal's death completes the level.
	/// </summary>
	void CriminalKilled()
	{
		if (criminalsLeft > 0 && --criminalsLeft == 0)
			GpUiManager.instance.ShowLevelCompleteDialogue();
	}
}
