/*
 * Runs the level selection screen. It marks cards locked or unlocked from the stored
 * LevelsUnlocked count. It starts a chosen level by writing GameConstants.currentLevel and
 * switching to the robot selection object. It also handles the unlock-all purchase and the switch
 * between simple and contract levels. Watch-video cards take two calls: watchVideoToPlay stores
 * the level number, and startWatchVideoLevel later starts it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectionScript : MonoBehaviour
{
	#region CustomMembers

	public Transform levelCards;
	public GameObject unlockAllButton;
	string unlockAllLevels =   string.Empty;
	private int levelNo;
	public GameObject robotSelection;

	public GameObject simpleLevels;
	public GameObject contractLevels;

	public GameObject tickImage;

	#endregion

	#region UnityCallbackFunctions

	void Awake()
	{
		unlockLevels ();
		if (PlayerPrefs.GetInt (MyPlayerPrefs.LevelsUnlocked,0) == GameConstants.TotalLevels) {
			unlockAllButton.SetActive (false);
		}
	}

	void unlockLevels()
	{
		print ("my Value"+PlayerPrefs.GetInt (MyPlayerPrefs.LevelsUnlocked,0));
		// Card index i counts as unlocked when i is at most the stored count. With 3 stored, cards
		// 0 to 3 hide their first child and the rest show it.
		for (int i = 0; i < levelCards.childCount; i++) {
			if (i <= PlayerPrefs.GetInt (MyPlayerPrefs.LevelsUnlocked,0)) {
				levelCards.GetChild (i).GetChild (0).gameObject.SetActive (false);
			} else {
				levelCards.GetChild (i).GetChild (0).gameObject.SetActive (true);
			}
		}
	}

	#endregion

	#region GuiCallBackFunctions

	public void backButtonPressed()
	{
		SoundManager.instance.PlayButtonClickSound ();
		Resources.UnloadUnusedAssets ();
		SceneManager.LoadScene ("Loading");
	}

	public void watchVideoToPlay(int value)
	{
		SoundManager.instance.PlayButtonClickSound ();
		// Held in levelNo until startWatchVideoLevel uses it; a LevelCardClicked in between
		// overwrites it.
		levelNo = value;
		GameConstants.playWatchVideoLevel = true;
		GameConstants.addCoins = false;
		GameConstants.unlockNextLevel = false;
	}

	public void startWatchVideoLevel()
	{
		GameConstants.isWatchVideoLevel = true;


		GameConstants.currentLevel = levelNo;

		robotSelection.SetActive (true);
		gameObject.SetActive (false);
	}

	public void unloackAllButtonClicked()
	{
		

		SoundManager.instance.PlayButtonClickSound ();

		string ItemToPurchase = unlockAllLevels;
		
		Debug.Log ("Going to Purchase " + ItemToPurchase);
		InAppStore.BuyProduct (ItemToPurchase, PurchaseSuccessful, PurchaseFailed);
	}

	public void PurchaseSuccessful(string id)
	{
		// Acts only when the returned id matches the one passed to BuyProduct. It then stores
		// TotalLevels as unlocked and refreshes the cards at once.
		if (id.Equals (unlockAllLevels)) {
			
			PlayerPrefs.SetInt (MyPlayerPrefs.LevelsUnlocked, GameConstants.TotalLevels);
			unlockAllButton.SetActive (false);
			unlockLevels ();

			Debug.Log("Unlock All Levels Purchased");

		}
	}

	public void PurchaseFailed(string id)
	{
	}

	public void LockClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();

	}

	public void LevelCardClicked(int levelNumber)
	{
		levelNo = levelNumber;

		SoundManager.instance.PlayButtonClickSound ();

		// A card is playable when the stored count reaches its number, or the number is past
		// TotalLevels. For example, 5 stored allows cards 0 to 5. A locked card gets only the
		// click sound.
		if (PlayerPrefs.GetInt (MyPlayerPrefs.LevelsUnlocked,0) >= levelNo || levelNumber > GameConstants.TotalLevels) {

			GameConstants.isWatchVideoLevel = false;



			GameConstants.currentLevel = levelNo;

			robotSelection.SetActive (true);

			gameObject.SetActive (false);
		}



	}
	public void ContractsButtonUp(){

		SoundManager.instance.PlayButtonClickSound ();

		simpleLevels.SetActive (false);
		contractLevels.SetActive (true);
		tickImage.SetActive (false);
	}
	/// <summary>
	/// Only shows the tick; ContractsButtonUp hides it again when the contract list opens.
	/// </summary>
	public void ContractsButtonDown(){


		tickImage.SetActive (true);
	}

	public void BackToSimpleLevelsPressed(){

		SoundManager.instance.PlayButtonClickSound ();


		simpleLevels.SetActive (true);
		contractLevels.SetActive (false);
	}


	#endregion
}
