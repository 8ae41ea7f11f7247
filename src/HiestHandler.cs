/*
 * Plays an opening cutscene on enable, using dummy criminals and officers, then swaps in the real
 * ones and raises ShowLevelObjective. In dual levels an officer may play a death animation partway
 * through. SetSound picks the cutscene audio track by level number, and two more methods show a
 * pick-up spot and a pair of explosion objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiestHandler : MonoBehaviour {


    public GameObject exp_1, exp_2;
    public GameObject bus;

    public GameObject waypoint_position;
    public float distance;

    public GameObject cutSceneCam;
    public GameObject dummyCriminals, realCriminals;
    public float delayTime;

    public bool isDualLevel;
    public GameObject dummyOfficers, realOfficers;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    public GameObject pickingPosition;

    public Animation OfficerToDie;
	private void OnEnable()
	{
        
        StartCoroutine(PoliceStationHandling());
	}

    /// <summary>
    /// The cutscene lasts delayTime + 1.5 s: with delayTime 6, the officer is shot at 3.5 s and
    /// play starts at 7.5 s.
    /// </summary>
    IEnumerator PoliceStationHandling()
    {
        SetSound(true);
        realCriminals.SetActive(false);
        dummyCriminals.SetActive(true);
        cutSceneCam.SetActive(true);
        yield return new WaitForSeconds(delayTime - 2.5f);
		if (isDualLevel)
		{
			// Levels 12 and 13 skip the officer's death, and level 12 also keeps its dummy
			// officers after the cutscene.
			if(GameConstants.currentLevel!=12 && GameConstants.currentLevel!=13)
				OfficerToDie.Play("GotShot");
		}
		yield return new WaitForSeconds(4);
        cutSceneCam.SetActive(false);
        dummyCriminals.SetActive(false);
        realCriminals.SetActive(true);
        SetSound(false);

        if (ShowLevelObjective != null)
            ShowLevelObjective();

        if (isDualLevel)
        {
			if (GameConstants.currentLevel != 12)
				dummyOfficers.SetActive(false);
            realOfficers.SetActive(true);
        }
    }

    /// <summary>
    /// Maps levels to cutscene tracks: 3 and 11 use track 6, 7 and 8 use track 7, 5 uses track 8,
    /// and 10 plus every other level uses track 9. The same check value turns the track on and off.
    /// </summary>
    void SetSound(bool check)
    {
        if (GameConstants.currentLevel == 3)
        {
            SoundManager.instance.SetCutScene6(check);
        }
        else if (GameConstants.currentLevel == 8)
        {
            SoundManager.instance.SetCutScene7(check);
        }
        else if (GameConstants.currentLevel == 5)
        {
            SoundManager.instance.SetCutScene8(check);
        }
        else if (GameConstants.currentLevel == 10)
        {
            SoundManager.instance.SetCutScene9(check);
        }
        else if (GameConstants.currentLevel == 7)
        {
            SoundManager.instance.SetCutScene7(check);
        }
        else if (GameConstants.currentLevel == 11)
        {
            SoundManager.instance.SetCutScene6(check);
        }
        else
        {
            SoundManager.instance.SetCutScene9(check);
        }
    }

    public void ShowPickingPosition()
    {
        pickingPosition.SetActive(true);
    }

    public void LastWaypointEvent()
    {
        exp_1.SetActive (true);
        exp_2.SetActive (true);
    }
}
