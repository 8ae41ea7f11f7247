using UnityEngine;

/// <summary>
/// Moves 2 units along x and back forever, starting after 0.1 seconds.
/// </summary>
public class MoveSample : MonoBehaviour {
    // Use this for initialization
    void Start() {
        //make the game object move relative to its starting position
        iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
    }
}
