/*
 * Wraps the Heyzap interstitial and rewarded-video calls and the Chartboost more-apps call behind
 * static methods. Off iOS and Android these methods do nothing, or report success. Init starts the
 * SDK, attaches two display listeners and prefetches both ad kinds, and each show method then
 * fetches again so the next ad is ready. The interstitial listener reads
 * Controller.canPlayStartingAd to show one ad as soon as an interstitial becomes available, and
 * Controller.isProVersion suppresses every interstitial fetch and show. The rewarded listener
 * raises RewardedVideoSeenComplete for whichever single handler was registered last.
 */
using UnityEngine;
using System;

public static class AdManager
{

	static string heyzapPublisherId = "YOUR_HEYZAP_PUBLISHER_ID";
	
	public delegate void AdManagerDelegate();
	
	//declare the event using the delegate
	public static event AdManagerDelegate RewardedVideoSeenComplete;

	/// <summary>
	/// Only the available state acts here. It shows the interstitial if a starting ad was
	/// requested, then clears the flag so later fetches don't show again.
	/// </summary>
	static HZInterstitialAd.AdDisplayListener interstitialListener = delegate (string adState, string adTag) 
	{
		if (adState.Equals("show")) { }
		else if (adState.Equals("hide")) { }
		else if (adState.Equals("click")) { }
		else if (adState.Equals("failed")) {Debug.Log ("ad failed state= " + adState);  }
		else if (adState.Equals("available")) {Debug.Log ("ad fetched= " + adState);
			if (Controller.canPlayStartingAd)
			{
				ShowInterstitial();
				Controller.canPlayStartingAd = false;
			}
		}
		else if (adState.Equals("fetched_failed")) {Debug.Log ("ad fetch failed state= " + adState);}
		else if (adState.Equals("audio_starting")) { }
		else if (adState.Equals("audio_finished")) { }
	};

	static HZIncentivizedAd.AdDisplayListener incentivizedListener = delegate (string adState, string adTag) 
	{
		if (adState.Equals("show")) { }
		else if (adState.Equals("hide")) { }
		else if (adState.Equals("click")) { }
		else if (adState.Equals("failed")) { Debug.Log("heyzap failed to load"); }
		else if (adState.Equals("available")) {  }
		else if (adState.Equals("fetched_failed")) { Debug.Log("heyzap fetching failed");}
		
		// This check is separate from the chain above. An incomplete result grants nothing.
		if (adState.Equals("incentivized_result_complete"))
		{
			if (RewardedVideoSeenComplete != null)
				RewardedVideoSeenComplete();
		}
		else if (adState.Equals("incentivized_result_incomplete")) { }
	};

	public static void Init() {
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android)
		{
			HeyzapAds.start(heyzapPublisherId, HeyzapAds.FLAG_NO_OPTIONS);
			
			// The listeners are attached before the first fetches so that the fetch results reach
			// them.
			HZIncentivizedAd.setDisplayListener(incentivizedListener);
			HZInterstitialAd.setDisplayListener(interstitialListener);
			CacheInterstitial();
			CacheRewardedVideo();
			
			ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);
		}
	}
	
	/// <summary>
	/// Replaces rather than adds, so a second registration drops the first handler.
	/// </summary>
	public static void RegisterRewardVideoCompletion(AdManagerDelegate del)
	{
		UnRegisterRewardVideoCompletion();
		RewardedVideoSeenComplete = del;
	}
	
	public static void UnRegisterRewardVideoCompletion()
	{
		if (RewardedVideoSeenComplete != null)
		{
			RewardedVideoSeenComplete = null;
		}
	}
	
	public static void ShowMoreApps() {
		
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
			Debug.Log("show more apps");
		}
		
	}
	
	/// <summary>
	/// Off device it returns true so that reward flows can run on a desktop build. On device, a
	/// miss starts a fetch for a later call.
	/// </summary>
	public static bool IsRewardedVideoAvailable() {
		
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android)
		{
			bool canShow = HZIncentivizedAd.isAvailable("default");
			if (!canShow)
			{
				CacheRewardedVideo();
			}
			return canShow;
		}
		//incase on pc
		return true;
	}
	
	/// <summary>
	/// Returns whether a video was started. Off device it returns true without showing anything,
	/// and the completion event does not fire there because no listener was attached.
	/// </summary>
	public static bool ShowRewardedVideo() {
		
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android)
		{
		
			if (AdManager.IsRewardedVideoAvailable()) 
			{
				HZIncentivizedAd.show("default");
				// Requests the next video right away; CacheRewardedVideo only fetches if none is
				// already available.
				CacheRewardedVideo();
				return true;
			}
			return false;
		}
		//incase on pc
		return true;
	}
	
	public static void CacheRewardedVideo() {
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (!HZIncentivizedAd.isAvailable("default"))
			{
				HZIncentivizedAd.fetch("default");
			}
		}
	}
	
	static void CacheInterstitial() {
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The pro version never fetches interstitials.
			if (!Controller.isProVersion)
			{
				HZInterstitialAd.fetch("default");
			}
		}
	}
	
	public static void ShowInterstitial() { 
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (!Controller.isProVersion)
			{
				Debug.Log("Ad Show Interstial");
				HZInterstitialAd.show("default");
				CacheInterstitial();
			}
		}
	}
}
