/*
 * Swaps a lying figure for a carried one based on GameConstants.currentLevel, which is read fresh
 * on each SwitchPersons call. Several levels reuse another level's pair: 4 uses level 3's, 7 uses
 * level 6's, 11 uses level 8's, and 12 uses level 9's. Each branch only deactivates and activates
 * objects, so calling it again for the same level changes nothing more.
 */
using UnityEngine;

public class PersonSwitchingHandler : MonoBehaviour
{
	#region CustomMembers

	public GameObject level1LyingPerson;
	public GameObject level1PersonInHand;
    public GameObject level2LyingPerson;
	public GameObject level2PersonInHand;
	public GameObject level2LyingPersontest;
	public GameObject level3LyingPerson;
	public GameObject level3PersonInHand;
	public GameObject level22LyingPerson;
	public GameObject level22PersonInHand;
	public GameObject level4LyingPerson;
	public GameObject level4PersonInHand;
	public GameObject level5LyingPerson;
	public GameObject level5PersonInHand;
	public GameObject level6LyingPerson;
	public GameObject level6PersonInHand;
	public GameObject level8LyingPerson;
	public GameObject level8PersonInHand;
	public GameObject level9LyingPerson;
	public GameObject level9PersonInHand;
	public GameObject level10LyingPerson;
	public GameObject level10PersonInHand;
	public GameObject level13LyingPerson;
	public GameObject level13PersonInHand;
	public GameObject level14LyingPerson1;
	public GameObject level14LyingPerson2;
	public GameObject level14PersonInHand;
	public GameObject level15LyingPerson1;
	public GameObject level15LyingPerson2;
	public GameObject level15PersonInHand;
	public GameObject level16LyingPerson1;
	public GameObject level16LyingPerson2;
	public GameObject level16PersonInHand;

    private int currentLevel;

    #endregion

    #region CustomFunctions

    public void SwitchPersons()
    {
        currentLevel = GameConstants.currentLevel;

        // This check is separate from the chain below: level 5 swaps the level 1 pair and matches
        // no later branch. Level 1 itself has no branch.
        if (currentLevel == 5) {

            level1LyingPerson.SetActive(false);
            level1PersonInHand.SetActive(true);
            Debug.Log("lying 1");
        }
        // Levels 0, 1 and anything above 16 match no branch in this chain and leave every figure
        // as it is.
        if (currentLevel == 3)
        {

			level3LyingPerson.SetActive(false);
			level3PersonInHand.SetActive(true);
        }
		else if (currentLevel == 4)
		{

			level3LyingPerson.SetActive(false);
			level3PersonInHand.SetActive(true);
		}
		else if (currentLevel == 6)
		{

			level6LyingPerson.SetActive(false);
			level6PersonInHand.SetActive(true);
		}
		else if (currentLevel == 2) {

			level22LyingPerson.SetActive(false);
			level22PersonInHand.SetActive(true);
			Debug.Log("lying 2");

		}else if (currentLevel == 7)
		{

			level6LyingPerson.SetActive(false);
			level6PersonInHand.SetActive(true);
		}
		else if (currentLevel == 8)
		{

			level8LyingPerson.SetActive(false);
			level8PersonInHand.SetActive(true);
		}
		else if (currentLevel == 9)
		{

			level9LyingPerson.SetActive(false);
			level9PersonInHand.SetActive(true);
		}
		else if (currentLevel == 10)
		{

			level10LyingPerson.SetActive(false);
			level10PersonInHand.SetActive(true);
		}
		else if (currentLevel == 11)
		{

			level8LyingPerson.SetActive(false);
			level8PersonInHand.SetActive(true);
		}
		else if (currentLevel == 12)
		{

			level9LyingPerson.SetActive(false);
			level9PersonInHand.SetActive(true);
		}
		else if (currentLevel == 13)
		{

			level13LyingPerson.SetActive(false);
			level13PersonInHand.SetActive(true);
		}
		else if (currentLevel == 14)
		{

			// Levels 14 to 16 each have two lying figures, both hidden, and one carried figure
			// shown.
			level14LyingPerson1.SetActive(false);
			level14LyingPerson2.SetActive(false);
			level14PersonInHand.SetActive(true);
		}
		else if (currentLevel == 15)
		{

			level15LyingPerson1.SetActive(false);
			level15LyingPerson2.SetActive(false);
			level15PersonInHand.SetActive(true);
		}
		else if (currentLevel == 16)
		{

			level16LyingPerson1.SetActive(false);
			level16LyingPerson2.SetActive(false);
			level16PersonInHand.SetActive(true);
		}


    }

	/// <summary>
	/// Levels 14 to 16 have their carried figures hidden here.
	/// </summary>
	public void HidePersonInHand()
	{
		// Hides all three carried figures whatever the current level is, so it also undoes a
		// SwitchPersons call for levels 14 to 16.
		level14PersonInHand.SetActive(false);
		level15PersonInHand.SetActive(false);
		level16PersonInHand.SetActive(false);
	}
    #endregion
}
