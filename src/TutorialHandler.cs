using UnityEngine;

/// <summary>
/// The end trigger of the tutorial (level 0): the player entering it stops the joystick, then
/// completes the level, once.
/// </summary>
public class TutorialHandler : MonoBehaviour {

	public delegate void StopJoyStick();
	public static event StopJoyStick DisableJoyStick;

	public delegate void LevelComplete();
	public static event LevelComplete LevelCompleteHandler;

	private bool once;

	void OnTriggerEnter(Collider other){
		if (other.tag.Equals("Player") && !once) {
			once = true;

			if (DisableJoyStick != null) {
				DisableJoyStick ();
			}
			if (LevelCompleteHandler != null) {
				LevelCompleteHandler ();
			}
		}
	}
}
