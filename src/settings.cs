/*
 * Backs the settings screen. Start copies SoundManager's music and sound levels into the sliders,
 * and each slider change is passed back to SoundManager. The buttons open the store or privacy
 * pages, or unload unused assets and load the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class settings : MonoBehaviour {

    public Slider musicSlider;
    public Slider soundSlider;

    // Use this for initialization
    void Start () {
        musicSlider.value = SoundManager.instance.musicValue;
        soundSlider.value = SoundManager.instance.soundValue;
    }
	public void MusicSliderValueChanged()
    {
        SoundManager.instance.musicValueChanged(musicSlider.value);
    }

    public void SoundSliderValueChanged()
    {
        SoundManager.instance.soundValueChanged(soundSlider.value);
    }

    /// <summary>
    /// Unlike the popup's rate button, this one shows no ad.
    /// </summary>
    public void RateUsClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        // Opens the store page and writes the same RateUs flag as the popup's Never choice.
        PlayerPrefs.SetInt("RateUs", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void BackButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("Loading");
    }

    public void PrivacyPolicyClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
         Application.OpenURL("http://studio.example/privacy-policy/");
    }
}
