/*
 * Holds per-level settings read by LevelHandler, plus a running enemy count for fighting levels.
 * EnemyDied lowers the count, shows it in the UI, and hides the enemy 3 seconds later. On fighting
 * levels, Start begins a check every 1.5 seconds that shows the level-complete dialog whenever the
 * count is zero or below.
 */
using UnityEngine;
using System.Collections;

public class LevelModel : MonoBehaviour
{

	public bool isShootingLevel;
	public bool isRescueLevel;
	public bool isFightingLevel;

	public string objectiveText;
	public Transform startPosition;
	public Transform pickingPosition;

	public int criminalCount;

	public bool isDualLevel;


	public int enemiesCount;

	public void EnemyDied(GameObject enemy){

		enemiesCount--;
		GpUiManager.instance.criminalCountPunch.text = enemiesCount.ToString ();

		StartCoroutine (DestroyEmeny (enemy));

	}

	IEnumerator DestroyEmeny(GameObject enemy){
		yield return new WaitForSeconds (3f);

		enemy.SetActive (false);
	}

	void Start(){
		if (LevelHandler.instance.levelModel.isFightingLevel) {
			GpUiManager.instance.criminalCountPunch.text = enemiesCount.ToString ();
			StartCoroutine (LevelCompleteLoop ());
		}
	}

	IEnumerator LevelCompleteLoop(){

		yield return new WaitForSeconds (1.5f);

		if (enemiesCount <= 0) {

			GpUiManager.instance.ShowLevelCompleteDialogue ();
		}
		// Restarts itself on every pass, so once the count reaches zero the dialog is shown again
		// on each tick until the object is disabled.
		StartCoroutine (LevelCompleteLoop ());
	}
}
