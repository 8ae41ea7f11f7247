/*
 * When the collider tagged Player first enters this trigger, it disables that player's HeroCtrl.
 * After two seconds it raises LevelCompleteHandler and hides the second child's
 * SkinnedMeshRenderer.
 */
using UnityEngine;
using System.Collections;

public class FinalSpotHandler : MonoBehaviour {

	public delegate void LevelComplete();
	public static event LevelComplete LevelCompleteHandler;

	private bool once;

	void OnTriggerEnter(Collider other){
		if (other.tag.Equals("Player") && !once) {
			once = true;
			other.gameObject.GetComponent<HeroCtrl> ().enabled = false;
			StartCoroutine (CompleteLevel ());
		}
	}

	IEnumerator CompleteLevel(){
		yield return new WaitForSeconds (2.0f);
		if (LevelCompleteHandler != null) {
			LevelCompleteHandler ();
		}
		transform.GetChild (1).GetComponent<SkinnedMeshRenderer> ().enabled = false;
	}


}
