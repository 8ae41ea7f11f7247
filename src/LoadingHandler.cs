using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Hides the banner on the loading screen, then loads MainScene after 0.05s.
/// </summary>
public class LoadingHandler : MonoBehaviour
{

	public Image LoadingLayer;
	public float alphaDecreaseAmount;

    #region UnityCallbackFunctions

    void Start()
    {
        GameObject.Find("Ads_Manager").GetComponent<AdManager>().HideBanner();
        StartCoroutine(LoadIt());
    }

    IEnumerator LoadIt()
    {
        yield return new WaitForSeconds(0.05f);
        SceneManager.LoadScene("MainScene");
    }
    #endregion
}
