// Stand-in for the ad service on the "Ads_Manager" object: each Show/Hide call only records its name in
// shown and pays nothing. A rewarded video pays only through OnRewardedVideoCompleted, raised when the
// host or a test reports it watched to the end (RewardedVideoWatchedToEnd).
using System.Collections.Generic;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public delegate void RewardedVideoCompleted();
	public static event RewardedVideoCompleted OnRewardedVideoCompleted;

	public List<string> shown = new List<string>();

	public void HideBanner()
	{
		shown.Add("HideBanner");
	}

	public void ShowBanner_Top()
	{
		shown.Add("ShowBanner_Top");
	}

	public void ShowInterstitial()
	{
		shown.Add("ShowInterstitial");
	}

	public void ShowNonSkipable()
	{
		shown.Add("ShowNonSkipable");
	}

	public void ShowRewardedVideo()
	{
		shown.Add("ShowRewardedVideo");
	}

	/// <summary>The viewer watched a rewarded video to the end (the host's or a test's call): it pays.</summary>
	public void RewardedVideoWatchedToEnd()
	{
		if (OnRewardedVideoCompleted != null)
			OnRewardedVideoCompleted();
	}
}
