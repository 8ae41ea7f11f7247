/*
 * Runs a timed cutscene from Start. With cutscene sound on, it waits delay seconds, then turns off
 * the cutscene camera and swaps the dummy ambulance and fire car for the real ones. It then
 * enables the characters and picking point, restores normal sound and raises ShowLevelObjective if
 * anything subscribed.
 */
using System.Collections;
using UnityEngine;

public class RoofTopFireHandler : MonoBehaviour {

    public GameObject pickingPoint;
    public GameObject cutSceneCam;
    public GameObject dummyAmbulance;
    public GameObject dummyFireCar;
    public GameObject realAmbulance;
    public GameObject realFireCar;
    public GameObject characters;
    public float delay;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    // Use this for initialization
    void Start ()
    {
        StartCoroutine(BuildingOnFire());
	}

    IEnumerator BuildingOnFire()
    {
        SoundManager.instance.SetCutScene3(true);
        yield return new WaitForSeconds(delay);
        cutSceneCam.SetActive(false);
        dummyAmbulance.SetActive(false);
        dummyFireCar.SetActive(false);
        characters.SetActive(true);
        realAmbulance.SetActive(true);
        realFireCar.SetActive(true);
        pickingPoint.SetActive(true);
        SoundManager.instance.SetCutScene3(false);
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
