/*
 * Handles the rate-us popup's four buttons, and each of them plays the click sound and then hides
 * the popup. Rate shows an interstitial and opens the store page, Not Now and Dislike show a
 * rewarded video, and Never only stores RateUs = 1 in PlayerPrefs.
 */
using UnityEngine;

public class RateUsHandler : MonoBehaviour {
    public void RateUsClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowInterstitial();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        gameObject.SetActive(false);
    }
    public void NotNowClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowRewardedVideo();
        gameObject.SetActive(false);
    }
    public void DislikeClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameObject.Find("Ads_Manager").GetComponent<AdManager>().ShowRewardedVideo();
        gameObject.SetActive(false);
    }
    public void NeverClicked()
    {
        PlayerPrefs.SetInt("RateUs", 1);
        SoundManager.instance.PlayButtonClickSound();
        gameObject.SetActive(false);
    }
}
