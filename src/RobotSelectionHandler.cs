/*
 * Drives the robot shop screen. Arrow clicks move currentRobot through indices 0 to 4. Each move
 * shows the chosen robot with its stat bars and cost from the parallel detail arrays, swaps the
 * select and buy buttons by ownership, and updates the arrows. Coins and ownership live in
 * PlayerPrefs: YesClicked checks the balance, sets the owned flag and deducts the cost.
 * SelectClicked saves the choice and loads the Loading scene. A scripted buy walkthrough runs on
 * the first opening only.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RobotSelectionHandler : MonoBehaviour
{
    /// <summary>
    /// Index of the robot on show, from 0 to 4; reset to 0 on each enable, and kept in range only
    /// because the arrows are hidden at the ends.
    /// </summary>
    int currentRobot;

    int totalCoins;
    public Image stamina;
    public Image health;
    public Image energy;
    public Image power;
    public Text cost;

    /// <summary>
    /// Parallel per-robot arrays indexed by currentRobot, so each needs at least five entries; the
    /// stat values go into Image.fillAmount, which Unity clamps to 0..1.
    /// </summary>
    public float[] staminaDetails;
    public float[] healthDetails;
    public float[] energyDetails;
    public float[] powerDetails;
    public int[] costDetails;

    public Text totalCoinsText;
    public GameObject selectButton;
    public GameObject buyButton;
    public GameObject unloackAllButton;
    public GameObject rightArrow;
    public GameObject leftArrow;
    public GameObject backButton;
    public GameObject yesButton;
    public GameObject noButton;
    public GameObject okButton;
    public GameObject watchVideoButton;
    public GameObject[] robotSprites;
    public GameObject confirmationDialogue;
    public GameObject purchaseSuccessfulDialogue;
    public GameObject notEnoughCoinsDialogue;
    public GameObject levelSelection;
    public GameObject levelSelectionCam;

    private bool isShowingTutorial;
    public GameObject selectedImage;
    public int robot_index;
    public delegate void BackPressed();
    public static event BackPressed OnBackPressed;


    private void OnEnable()
    {
        currentRobot = 0;
        HideAllRobots();
        SetTotalCoins();
        ShowDetailsofGun(currentRobot);
        SwitchButtons(currentRobot); 
        ManageArrowButtons();

        // The flag is written before the walkthrough starts, so it runs only once per saved prefs;
        // a missing key reads as 0.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.RobotSelectionFirstTime) == 0)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.RobotSelectionFirstTime, 1);
            isShowingTutorial = true;
            SetButtonInteractAbles(false);
            selectedImage.SetActive(false);
            selectButton.SetActive(false);
            selectedImage.SetActive(false);
            // The buy, yes and ok steps run back to back within this call. By their end
            // isShowingTutorial is false again, the buttons are interactable, no coins were spent
            // and no robot flag was set.
            BuyClicked();
            YesClicked();
            OkButtonClicked(true);
            // OkButtonClicked(true) closed the other dialogue, so the success dialogue opened by
            // YesClicked is closed here.
            purchaseSuccessfulDialogue.SetActive(false);
           
            buyButton.GetComponent<Animation>().Play();
            Debug.Log("buy robot");
        }
    }

    void SetButtonInteractAbles(bool val)
    {
        selectButton.GetComponent<Button>().interactable = val;
        backButton.GetComponent<Button>().interactable = val;
        unloackAllButton.GetComponent<Button>().interactable = val;
        rightArrow.GetComponent<Button>().interactable = val;
        leftArrow.GetComponent<Button>().interactable = val;
        noButton.GetComponent<Button>().interactable = val;
        watchVideoButton.GetComponent<Button>().interactable = val;
    }
    /// <summary>
    /// Only activates the sprite for index, so callers hide the others first with HideAllRobots.
    /// </summary>
    void ShowDetailsofGun(int index)
    {
        robotSprites[index].SetActive(true);
        stamina.fillAmount = staminaDetails[index];
        health.fillAmount = healthDetails[index];
        energy.fillAmount = energyDetails[index];
        power.fillAmount = powerDetails[index];
        cost.text = costDetails[index].ToString();

    }

    void SetTotalCoins()
    {
        totalCoins = PlayerPrefs.GetInt(MyPlayerPrefs.coins);
        totalCoinsText.text = totalCoins.ToString();
    }

    void SwitchButtons(int index)
    {
        // && binds tighter than ||, so this reads: robot 0, or robot N whose robotN key is 1;
        // robot 0 therefore always counts as owned.
        if (index == 0 || index == 1 && PlayerPrefs.GetInt(MyPlayerPrefs.robot1) == 1 || index == 2 && PlayerPrefs.GetInt(MyPlayerPrefs.robot2) == 1 ||
            index == 3 && PlayerPrefs.GetInt(MyPlayerPrefs.robot3) == 1 || index == 4 && PlayerPrefs.GetInt(MyPlayerPrefs.robot4) == 1)
        {

            // An owned robot always shows Select, but the selected badge appears only when it
            // matches the saved prev_robot, which reads 0 if never set.
            if (PlayerPrefs.GetInt(MyPlayerPrefs.prev_robot) == index)
            {
                print("con--1");
                selectButton.SetActive(true);
                selectedImage.SetActive(true);
                buyButton.SetActive(false);
            }
            else
            {
                print("con--2");
                selectButton.SetActive(true);
                selectedImage.SetActive(false);
                buyButton.SetActive(false);
            }

        }
        else
        {
            Debug.Log("switch button");
            selectButton.SetActive(false);
            selectedImage.SetActive(false);
            buyButton.SetActive(true);

        }
    }

    public void SelectClicked()
    {

        SoundManager.instance.PlayButtonClickSound();
        SoundManager.instance.SetSelectionScreenMusic(false);
        // The choice is stored both in GameConstants and in PlayerPrefs; the PlayerPrefs copy
        // drives the selected badge in SwitchButtons.
        GameConstants.currentRobot = currentRobot;
        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowInterstitial();
        PlayerPrefs.SetInt(MyPlayerPrefs.prev_robot, currentRobot);
        GameConstants.PlayLevel = true;
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("Loading");
    }

    public void BackClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowRewardedVideo();
        GameConstants.isWatchVideoLevel = false;
        GameConstants.PlayLevel = false;
        levelSelection.SetActive(true);
        levelSelectionCam.SetActive(true);
        gameObject.SetActive(false);
    }

    void HideUnlockAllButton()
    {
        // Robot 0 needs no flag, so the unlock-all button hides once robots 1 to 4 are all owned.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.robot1) == 1 && PlayerPrefs.GetInt(MyPlayerPrefs.robot2) == 1 && PlayerPrefs.GetInt(MyPlayerPrefs.robot3) == 1 && PlayerPrefs.GetInt(MyPlayerPrefs.robot4) == 1)
        {
            unloackAllButton.SetActive(false);
        }
    }

    /// <summary>
    /// Only sets GameConstants flags; no coins are added here.
    /// </summary>
    public void watchVideoToGetCoins()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.addCoins = true;
        GameConstants.unlockNextLevel = false;
        GameConstants.playWatchVideoLevel = false;
    }

    public void AddCoinsForWatchVideo()
    {
        Debug.Log("Adding Coins");
        // Adds 100 to both the spendable balance and the lifetime total, then refreshes the label;
        // for example 250 coins become 350.
        PlayerPrefs.SetInt(MyPlayerPrefs.coins, (PlayerPrefs.GetInt(MyPlayerPrefs.coins) + 100));
        PlayerPrefs.SetInt(MyPlayerPrefs.totalCoinsEarned, (PlayerPrefs.GetInt(MyPlayerPrefs.totalCoinsEarned) + 100));
        SetTotalCoins();
    }
    void ManageArrowButtons()
    {
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);

        // The right arrow shows on 0 to 3 and the left on 1 to 4, which keeps ArrowClicked from
        // leaving the range 0 to 4.
        if (currentRobot == 0 || currentRobot == 1 || currentRobot == 2 || currentRobot == 3)
            rightArrow.SetActive(true);

        if (currentRobot == 1 || currentRobot == 2 || currentRobot == 3 || currentRobot == 4)
            leftArrow.SetActive(true);

    }

    public void ArrowClicked(bool isLeft)
    {
        SoundManager.instance.PlayButtonClickSound();
        if (isLeft)
            currentRobot--;
        else
            currentRobot++;

        HideAllRobots();
        ShowDetailsofGun(currentRobot);
        SwitchButtons(currentRobot);
        ManageArrowButtons();
    }

    void HideAllRobots()
    {
        for (int i = 0; i < robotSprites.Length; i++)
        {
            robotSprites[i].SetActive(false);
        }
    }
    public void BuyClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        confirmationDialogue.SetActive(true);

        // Walkthrough only: the animation moves from the buy button to the yes button, and the buy
        // button is left at scale 0.8.
        if (isShowingTutorial)
        {
            buyButton.GetComponent<Animation>().Stop();
            buyButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            yesButton.GetComponent<Animation>().Play();
        }
    }

    public void YesClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        confirmationDialogue.SetActive(false);
        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowInterstitial();
        // During the walkthrough nothing is bought; the screen is refreshed and the success
        // dialogue is shown, with the animation handed on to the ok button.
        if (isShowingTutorial)
        {
            SetTotalCoins();
            SwitchButtons(currentRobot);
            HideUnlockAllButton();
            purchaseSuccessfulDialogue.SetActive(true);

            yesButton.GetComponent<Animation>().Stop();
            yesButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            okButton.GetComponent<Animation>().Play();


        }
        else
        {
            // For example, 1500 coins and a cost of 1000 pass and leave 500; at 900 coins the
            // not-enough-coins dialogue opens instead.
            if (PlayerPrefs.GetInt(MyPlayerPrefs.coins) >= costDetails[currentRobot])
            {
                // Robot 0 has no owned key, so buying it only deducts the cost.
                if (currentRobot == 1)
                    PlayerPrefs.SetInt(MyPlayerPrefs.robot1, 1);
                else if (currentRobot == 2)
                    PlayerPrefs.SetInt(MyPlayerPrefs.robot2, 1);
                else if (currentRobot == 3)
                    PlayerPrefs.SetInt(MyPlayerPrefs.robot3, 1);
                else if (currentRobot == 4)
                    PlayerPrefs.SetInt(MyPlayerPrefs.robot4, 1);

                PlayerPrefs.SetInt(MyPlayerPrefs.coins, (PlayerPrefs.GetInt(MyPlayerPrefs.coins) - costDetails[currentRobot]));

                SetTotalCoins();
                SwitchButtons(currentRobot);
                HideUnlockAllButton();
                purchaseSuccessfulDialogue.SetActive(true);
            }
            else
            {
                notEnoughCoinsDialogue.SetActive(true);
            }
        }
    }

    public void NoClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowNonSkipable();
        confirmationDialogue.SetActive(false);
    }

    public void OkButtonClicked(bool isNotEnoughCoinsDialogue)
    {
        SoundManager.instance.PlayButtonClickSound();
        if (isNotEnoughCoinsDialogue)
        {
            notEnoughCoinsDialogue.SetActive(false);
        }
        else
        {
            purchaseSuccessfulDialogue.SetActive(false);
        }

        if (isShowingTutorial)
        {
            SetButtonInteractAbles(true);
            isShowingTutorial = false;
            okButton.GetComponent<Animation>().Stop();
            okButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            

            HideAllRobots();
            SetTotalCoins();
            ShowDetailsofGun(currentRobot);
            SwitchButtons(currentRobot);
            HideUnlockAllButton();
            ManageArrowButtons();
        }
    }
}
