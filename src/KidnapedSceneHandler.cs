/*
 * Runs a fixed cutscene on Start: after 5 s the car's animation starts, the man appears and the
 * death sound plays, then the car door closes. After that the camera returns, the pick-up spot
 * appears, a dummy takes the man's place, the car is hidden and ShowLevelObjective is raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KidnapedSceneHandler : MonoBehaviour {


    public GameObject man, DummyMan;
    public GameObject cutSceneCam;
    public GameObject pickingSpot;
    public SWS.splineMove JokerCar;
    private Animation Anim;
    private Animator stableAnim;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    private void Start()
    {
        // Components are fetched before the coroutine starts because it uses both of them.
        Anim = JokerCar.gameObject.GetComponent<Animation>();
        stableAnim = man.GetComponent<Animator>();
        StartCoroutine(StartAmbulanceScene());
    }

    /// <summary>
    /// Steps fall at 5 s, 5.4 s and 5.9 s, and the scene ends at 9.9 s from Start.
    /// </summary>
    IEnumerator StartAmbulanceScene()
    {
        SoundManager.instance.SetCutScene1(true);
        yield return new WaitForSeconds(5f);
       
        Anim.enabled = true;
        yield return new WaitForSeconds(.4f);
        man.SetActive(true);
        stableAnim.SetBool("isStable", true);
        SoundManager.instance.PlayDeathSound();
        yield return new WaitForSeconds(0.5f);
        Anim.Play("CarDoorClos");
        yield return new WaitForSeconds(4);
        cutSceneCam.SetActive(false);
        pickingSpot.SetActive(true);
        man.SetActive(false);
        DummyMan.SetActive(true);
        JokerCar.gameObject.SetActive(false);
        SoundManager.instance.SetCutScene1(false);


        if (ShowLevelObjective != null)
            ShowLevelObjective();
    }
}
