/*
 * Connects three rewarded-video networks (Applifier, SponsorPay and Vungle, as named in
 * ERewarderVideoType) through CPlatform and shows a video from the first one that has one ready.
 * Init registers every event handler and sends the first SponsorPay offer request; it has to run
 * before ShowRewardedVideo. ShowRewardedVideo stores the caller's reward callback and sets
 * m_IsVideoWatching, and the network's result events then pay a coin amount through
 * HandleCallBack. HandleCallBack clears the callback, so it fires at most once for each stored
 * callback. SponsorPay availability is tracked locally in m_OffersAvailable, which offer responses
 * set and each SponsorPay show clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CSponsorPayHelper : MonoBehaviour
{
	private const string c_SponsorPayAppId = "YOUR_SPONSORPAY_APP_ID";
	private const string c_SponsorPayUserId = "YOUR_SPONSORPAY_USER_ID";
	private const string c_SponsorPaySecurityToken = "YOUR_SPONSORPAY_SECURITY_TOKEN";
	private const string c_VungleAppId = "YOUR_VUNGLE_APP_ID";
	private const string c_SponsorPayCurrency = "coins";
	/// <summary>
	/// Coins paid when an Applifier or Vungle video is watched to the end. SponsorPay instead pays
	/// the delta it reports.
	/// </summary>
	private const int c_DefaultReward = 100;
	
	/// <summary>
	/// Set only by an offer response and cleared when a SponsorPay video starts, so that network
	/// counts as unavailable until a new response arrives.
	/// </summary>
	private bool m_OffersAvailable;
	/// <summary>
	/// True from a successful ShowRewardedVideo until a close, completion or result event from one
	/// of the networks clears it.
	/// </summary>
	private bool m_IsVideoWatching;
	/// <summary>
	/// Pending reward callback. It is null when no show is waiting for an outcome.
	/// </summary>
	private Action<int> m_OnRewardObtainedCallBack;

	public void Init()
	{
		CPlatform.VungleInit(c_VungleAppId);
		CPlatform.RegisterVungleMoviePlayedEvent(HandleVungleMoviePlayedEvent);
		CPlatform.RegisterVungleStatusUpdateEvent(HandleVungleStatusUpdateEvent);
		CPlatform.RegisterVungleViewDidDisappearEvent(HandleVungleViewDidDisappearEvent);
		CPlatform.RegisterVungleViewWillAppearEvent(HandleVungleViewWillAppearEvent);
		
		CPlatform.RegisterApplifierImpactCampaignsAvailable(HandleApplifierImpactCampaignsAvailable);
		CPlatform.RegisterApplifierImpactCampaignsFetchFailed(HandleApplifierImpactCampaignsFetchFailed);
		CPlatform.RegisterApplifierImpactClose(HandleApplifierImpactClose);
		CPlatform.RegisterApplifierImpactOpen(HandleApplifierImpactOpen);
		CPlatform.RegisterApplifierImpactVideoCompleted(HandleApplifierImpactVideoCompleted);
		CPlatform.RegisterApplifierImpactVideoStarted(HandleApplifierImpactVideoStarted);

		CPlatform.SponsorPayInit(c_SponsorPayAppId, c_SponsorPayUserId, c_SponsorPaySecurityToken);
		CPlatform.RegisterSponsorPayOnBrandEngageRequestErrorReceived(HandleSponsorPayPluginMonoBehaviourPluginInstanceOnBrandEngageRequestErrorReceived);
		CPlatform.RegisterSponsorPayOnBrandEngageRequestResponseReceived(HandleSponsorPayPluginMonoBehaviourPluginInstanceOnBrandEngageRequestResponseReceived);
		CPlatform.RegisterSponsorPayOnBrandEngageResultReceived(HandleSponsorPayPluginMonoBehaviourPluginInstanceOnBrandEngageResultReceived);
		CPlatform.RegisterSponsorPayOnDeltaOfCoinsReceived(HandleSponsorPayPluginMonoBehaviourPluginInstanceOnDeltaOfCoinsReceived);
		CPlatform.RegisterSponsorPayOnDeltaOfCoinsRequestFailed(HandleSponsorPayPluginMonoBehaviourPluginInstanceOnDeltaOfCoinsRequestFailed);
		CPlatform.RegisterSponsorPayOnNativeExceptionRecieved(HandleSponsorPayPluginMonoBehaviourPluginInstanceOnNativeExceptionReceived);
		CPlatform.RegisterSponsorPayOnOfferWallResultReceived(HandleSponsorPayPluginMonoBehaviourPluginInstanceOnOfferWallResultReceived);

		// First offer request. SponsorPay is reported unavailable until its response sets
		// m_OffersAvailable.
		RequestBrandEngageOffers();
		
		Debug.Log("SponsorPay helper initialized");
	}

	/// <summary>
	/// Returns true once a video has been started. For an empty list, or when no listed network has
	/// a video ready, it returns false without storing or calling the callback. Example: with
	/// [Vungle, Applifier] shuffled to [Applifier, Vungle], where only Vungle is ready, Vungle is
	/// shown and true is returned.
	/// </summary>
	public bool ShowRewardedVideo(Action<int> onRewardObtainedCallBack, List<ERewarderVideoType> rewardedVideoTypes)
	{
		Debug.Log("Show rewarded video");
		
		if (rewardedVideoTypes.Count > 0)
		{
			List<ERewarderVideoType> sortedRewardedVideos = GetRandomSorted(rewardedVideoTypes);
			
			foreach (ERewarderVideoType rewardedVideoType in sortedRewardedVideos)
			{
				Debug.Log("Selected " + rewardedVideoType);
				
				if (IsVideoAvailable(rewardedVideoType))
				{
					// The callback and the flag are set before the ad starts, since the result
					// handlers read them.
					m_OnRewardObtainedCallBack = onRewardObtainedCallBack;
					m_IsVideoWatching = true;
					Debug.Log("Show type " + rewardedVideoType);
					ShowVideoAd(rewardedVideoType);
					return true;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns false for the listed device generations and true for any other. ShowRewardedVideo
	/// does not check this, so callers have to.
	/// </summary>
	public bool CanShowRewardedVideo()
	{
		bool canShow = true;

		if (iPhone.generation == iPhoneGeneration.iPad1Gen  || 
			iPhone.generation == iPhoneGeneration.iPhone ||
			iPhone.generation == iPhoneGeneration.iPhone3G ||
			iPhone.generation == iPhoneGeneration.iPhone3GS ||
			iPhone.generation == iPhoneGeneration.iPodTouch1Gen ||
			iPhone.generation == iPhoneGeneration.iPodTouch2Gen ||
			iPhone.generation == iPhoneGeneration.iPodTouch3Gen ||
			iPhone.generation == iPhoneGeneration.iPodTouch4Gen) {
			canShow = false;
		}
		
		return canShow;
	}
	
	public bool IsVideoWatching()
	{
		return m_IsVideoWatching;
	}
	
	/// <summary>
	/// The callback is cleared after its one call. Later events for the same show then do nothing,
	/// such as a SponsorPay coin delta after a 0 payment.
	/// </summary>
	private void HandleCallBack(int coins)
	{
		if (m_OnRewardObtainedCallBack != null)
		{
			m_OnRewardObtainedCallBack(coins);
			m_OnRewardObtainedCallBack = null;
			Debug.Log("Callback called");
		}
	}

	private List<ERewarderVideoType> GetRandomSorted(List<ERewarderVideoType> rewardedVideoTypes)
	{
		List<ERewarderVideoType> sorted = new List<ERewarderVideoType>(rewardedVideoTypes);
		// A Fisher-Yates shuffle of the copy, so the network tried first changes from call to call,
		// each order equally likely. The caller's list is left unchanged.
		for (int i = sorted.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			ERewarderVideoType swapped = sorted[i];
			sorted[i] = sorted[j];
			sorted[j] = swapped;
		}
		return sorted;
	}
	
	/// <summary>
	/// Applifier and Vungle are asked live through CPlatform, while SponsorPay uses the cached
	/// flag. An enum value not handled here counts as unavailable.
	/// </summary>
	private bool IsVideoAvailable(ERewarderVideoType rewardedVideoType) 
	{
		bool isAvailable = false;
		
		switch (rewardedVideoType)
		{
		case ERewarderVideoType.Applifier:
			isAvailable = CPlatform.ApplifierIsAvailable();
			break;
		case ERewarderVideoType.SponsorPay:
			isAvailable = m_OffersAvailable;
			break;
		case ERewarderVideoType.Vungle:
			isAvailable = CPlatform.VungleIsAdAvailable();
			break;
		}
		
		Debug.Log(rewardedVideoType.ToString() + " available " + isAvailable);

		return isAvailable;
	}
	
	private void ShowVideoAd(ERewarderVideoType rewardedVideoType)
	{
		switch (rewardedVideoType)
		{
		case ERewarderVideoType.Applifier:
			CPlatform.ApplifierShowImpact();
			break;
		case ERewarderVideoType.SponsorPay:
			CPlatform.SponsorPayStartBrandEngage();
			// Cleared at once because the offer is used up. The result handler requests a new one.
			m_OffersAvailable = false;
			break;
		case ERewarderVideoType.Vungle:
			CPlatform.VunglePlayModalAd(true);
			break;
		}
	}
	
	private void HandleApplifierImpactCampaignsAvailable()
	{
		Debug.Log("Applifier impact campaigns available");
	}

	private void HandleApplifierImpactCampaignsFetchFailed()
	{
		Debug.Log("Applifier impast campaigns fetch failed");
	}

	private void HandleApplifierImpactOpen()
	{
		Debug.Log("Applifier impact open");
	}

	/// <summary>
	/// Closing only ends the watching state. The reward is decided by the video-completed event.
	/// </summary>
	private void HandleApplifierImpactClose()
	{
		Debug.Log("Applifier impact close");
		m_IsVideoWatching = false;
	}

	private void HandleApplifierImpactVideoStarted()
	{
		Debug.Log("Applifier impact video started");
	}

	/// <summary>
	/// A skipped video pays 0 coins and a full view pays c_DefaultReward. Either way the pending
	/// callback is used up.
	/// </summary>
	private void HandleApplifierImpactVideoCompleted(string rewardKey, bool skipped)
	{
		Debug.Log("Applifier impact video completed " + rewardKey + " " + skipped);
		
		if (!skipped)
		{
			HandleCallBack(c_DefaultReward);
		}
		else
		{
			HandleCallBack(0);
		}
		
		m_IsVideoWatching = false;
	}

	/// <summary>
	/// Every entry of the result is logged first. A reward is paid only when both keys are present
	/// and parse as integers. For example, videoLength 30 with videoViewed 30 pays 100, and
	/// videoViewed 12 pays 0. If a key is missing, or a value is not an integer such as "29.5", the
	/// callback stays pending.
	/// </summary>
	private void HandleVungleMoviePlayedEvent(Dictionary<string, object> result)
	{
		Dictionary<string, object>.Enumerator enumerator = result.GetEnumerator();

		Debug.Log("Vungle movie played");
		
		while (enumerator.MoveNext())
		{
			KeyValuePair<string, object> current = enumerator.Current;
			Debug.Log(current.Key + " " + current.Value);
		}
		
		int duration;
		int viewed;

		if (result.ContainsKey("videoLength") && result.ContainsKey("videoViewed") &&
			Int32.TryParse(result["videoLength"].ToString(), out duration) && Int32.TryParse(result["videoViewed"].ToString(), out viewed))
		{
			if (viewed >= duration)
			{
				HandleCallBack(c_DefaultReward);
			}
			else
			{
				HandleCallBack(0);
			}
		}

		m_IsVideoWatching = false;
	}

	private void HandleVungleStatusUpdateEvent(Dictionary<string, object> result)
	{
	}

	/// <summary>
	/// Ends the watching state without paying. A reward comes only from the movie-played event.
	/// </summary>
	private void HandleVungleViewDidDisappearEvent()
	{
		Debug.Log("Vungle view did disappear");
		m_IsVideoWatching = false;
	}

	private void HandleVungleViewWillAppearEvent()
	{
		Debug.Log("Vungle view will appear");
	}
	
	/// <summary>
	/// The answer arrives in the request-response handler below, which sets m_OffersAvailable.
	/// </summary>
	private void RequestBrandEngageOffers()
	{
		CPlatform.SponsorPayRequestBrandEngageOffers(c_SponsorPayCurrency, true);
	}
	
	private void HandleSponsorPayPluginMonoBehaviourPluginInstanceOnDeltaOfCoinsRequestFailed(SponsorPay.RequestError error)
	{
		Debug.Log("New coins request failed " + error.Message);
	}
	
	/// <summary>
	/// The double is cast to int, which truncates, so 99.7 pays 99. Payment happens only if a
	/// callback is still pending.
	/// </summary>
	private void HandleSponsorPayPluginMonoBehaviourPluginInstanceOnDeltaOfCoinsReceived(double deltaOfCoins, string transactionId)
	{
		Debug.Log("Recieved coins " + deltaOfCoins + " transactionId " + transactionId);
		
		HandleCallBack((int)deltaOfCoins);
	}
	
	/// <summary>
	/// Ends the watching state and asks for a fresh offer to replace the one just used.
	/// </summary>
	private void HandleSponsorPayPluginMonoBehaviourPluginInstanceOnBrandEngageResultReceived(string message)
	{
		Debug.Log("Brand engage result " + message);

		m_IsVideoWatching = false;
		
		RequestBrandEngageOffers();

		// A finished video leaves the callback pending so the coin-delta event can pay it. Any
		// other message pays 0 and clears the callback.
		if (message == "CLOSE_FINISHED")
		{
			Debug.Log("Video finished");
		}
		else
		{
			Debug.Log("Video closed");
			HandleCallBack(0);
		}
	}
	
	private void HandleSponsorPayPluginMonoBehaviourPluginInstanceOnBrandEngageRequestResponseReceived(bool offersAvailable)
	{
		m_OffersAvailable = offersAvailable;
		Debug.Log("Offers available " + offersAvailable);
		
		// With no offers, a new request goes out straight away, so requests repeat one per
		// response until offers come back.
		if (!m_OffersAvailable)
		{
			RequestBrandEngageOffers();
		}
	}
	
	private void HandleSponsorPayPluginMonoBehaviourPluginInstanceOnBrandEngageRequestErrorReceived(string message)
	{
		Debug.Log("Brand engage error " + message);
	}
	
	private void HandleSponsorPayPluginMonoBehaviourPluginInstanceOnOfferWallResultReceived(string message)
	{
		Debug.Log("Offer wall result " + message);
	}
	
	private void HandleSponsorPayPluginMonoBehaviourPluginInstanceOnNativeExceptionReceived(string message)
	{
		Debug.Log("Native exception " + message);
	}
}
