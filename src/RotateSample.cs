using UnityEngine;

/// <summary>
/// Rocks a quarter turn on x and back forever, after 0.4 seconds; iTween scales RotateBy amounts by
/// 360.
/// </summary>
public class RotateSample : MonoBehaviour {
    // Use this for initialization
    void Start() {
        //spin the cube relative to its existing rotation
        iTween.RotateBy(gameObject, iTween.Hash("x", 0.25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
    }
}
