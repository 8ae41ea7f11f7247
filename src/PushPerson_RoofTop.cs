/*
 * When enabled, plays a short timed sequence. After one second the man's Animator and gravity
 * switch on. Four seconds later the cutscene camera turns off, the picking spot and dummy appear,
 * and ShowLevelObjective is raised if anything subscribed.
 */
using System.Collections;
using UnityEngine;

public class PushPerson_RoofTop : MonoBehaviour
{
    public GameObject gangster;
    public GameObject man;

    public GameObject cutscene_camera;
    public GameObject pickingSpot;

    public GameObject DummyMan;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    private void OnEnable()
    {
        StartCoroutine(PushPerson());
    }

    IEnumerator PushPerson()
    {
        yield return new WaitForSeconds(1f);
        man.GetComponent<Animator>().enabled = true;
        man.GetComponent<Rigidbody>().useGravity = true;

        yield return new WaitForSeconds(4f);
        cutscene_camera.SetActive(false);
        pickingSpot.SetActive(true);
        DummyMan.SetActive(true);
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
