/*
 * Decides when to show interstitial and rewarded-video ads, using display frequencies fetched from
 * a remote text file. Awake starts a coroutine that re-downloads the file at most once every 30
 * minutes. A valid one-line file sets each ad type's frequency and, for rewarded video, a list of
 * providers. HandleAds counts calls per ad type and shows the ad on every Nth call, where N is
 * that frequency; a frequency of 0 or less disables the type. Display work goes to the two helper
 * components held in the public fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CAdvertising : MonoBehaviour
{
	public string m_RemoteConfigUrl = "https://ads-config.example/advertising.txt";
	
	public CChartBoostHelper m_Chartboost;
	public CSponsorPayHelper m_SponsorPay;
	
	/// <summary>
	/// Starts far in the past so the first check in LoadConfigurationWorker downloads at once.
	/// </summary>
	private DateTime m_LastDownloadTime = new DateTime(1900, 1, 1);

	public enum EAdType
	{
		Chartboost,
		RewardedVideo
	}

	/// <summary>
	/// The constructor adds both keys, and the rewarded-video entry is the subclass that HandleAds
	/// and ParseRow cast to.
	/// </summary>
	private Dictionary<EAdType, AdConfiguration> m_AdConfigurations;

	public CAdvertising()
	{
		m_AdConfigurations = new Dictionary<EAdType, AdConfiguration>();
		
		m_AdConfigurations.Add(EAdType.Chartboost, new AdConfiguration());
		m_AdConfigurations.Add(EAdType.RewardedVideo, new AdRewardedVideoConfiguration());
	}

    private static readonly char[] ROW_SEPARATOR = new char[] { '\n' };
    private static readonly char[] ITEM_SEPARATOR = new char[] { ' ' };

    // Use this for initialization
    private void Awake()
    {
        StartCoroutine(LoadConfigurationWorker());
    }

	/// <summary>
	/// Example with frequency 3: calls 1 and 2 only count, and call 3 shows the ad and resets the
	/// count. The count resets even if the rewarded video cannot be shown. The result is true only
	/// when the rewarded-video helper returns true.
	/// </summary>
	public bool HandleAds(EAdType adType, Action<int> onRewardObtainedCallBack = null)
	{
		Debug.Log("Handle ad " + adType);
        bool onRewardResult = false;
		AdConfiguration config = m_AdConfigurations[adType];
		if(config.Enabled)
		{
			Debug.Log("Ad " + adType + " enabled");
			config.FromLastDisplay++;
			if(config.FromLastDisplay >= config.DisplayFrequency)
			{
				Debug.Log("Ad " + adType + " displaying");
				switch(adType)
				{
				case EAdType.Chartboost:
					Debug.Log("Try show chartboost");
					m_Chartboost.CacheInterstitial();
					m_Chartboost.ShowInterstitial();
					break;
				case EAdType.RewardedVideo:
					if(m_SponsorPay.CanShowRewardedVideo())
					{
						AdRewardedVideoConfiguration rewardedConfig = (AdRewardedVideoConfiguration)m_AdConfigurations[adType];
						Debug.Log("Try show rewarded video");
                        onRewardResult = m_SponsorPay.ShowRewardedVideo(onRewardObtainedCallBack, rewardedConfig.RewardedVideoTypes);
					}
					break;
				}
				config.FromLastDisplay = 0;
			}
		}
        return onRewardResult;
	}

	public void CloseAds(EAdType adType)
	{
		switch(adType)
		{
			case EAdType.Chartboost:
				m_Chartboost.SuppressInterstitial();
				break;
			case EAdType.RewardedVideo:
				break;
		}
	}

	public void InitAds()
	{
		m_Chartboost.Init();
		if(m_SponsorPay.CanShowRewardedVideo())
		{
			m_SponsorPay.Init();
		}
	}


    IEnumerator LoadConfigurationWorker()
    {
        while(true)
        {
            // Polls every 30 seconds but downloads only after 30 minutes. The time is stamped
            // before the download, so a failed fetch also waits the full interval.
            if(DateTime.UtcNow - m_LastDownloadTime > TimeSpan.FromMinutes(30))
            {
                m_LastDownloadTime = DateTime.UtcNow;
                yield return StartCoroutine(LoadConfiguration());
            }
            yield return new WaitForSeconds(30.0f);
        }
    }

    IEnumerator LoadConfiguration()
    {
        WWW www = new WWW(m_RemoteConfigUrl);
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.text != null)
        {
            Debug.Log(string.Format("CAdvertising.LoadConfiguration Text: {0}", www.text));

            // Only exactly one non-empty line is parsed; empty text or several lines leave the
            // current settings unchanged.
            string[] configurationRows = www.text.Split(ROW_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            if ((configurationRows != null) && (configurationRows.Length == 1))
            {
                // Errors such as a missing field or non-numeric text are caught and logged; values
                // assigned before the failure keep their new settings.
                try
                {
                    ParseRow(configurationRows[0]);
                    Debug.Log("CAdvertising.LoadConfiguration Success");
                }
                catch (Exception e)
                {
                    Debug.Log(string.Format("CAdvertising.LoadConfiguration Error: {0}", e.Message));
                }
            }
        }
        else
        {
            Debug.Log(string.Format("CAdvertising.LoadConfiguration Error: {0}", www.error == null ? "null" : www.error));
        }
    }

    /// <summary>
    /// Expects space-separated integers: the interstitial frequency, the rewarded-video frequency
    /// and, only when the latter is above 0, a provider bit mask. Example: "3 5 6" sets frequencies
    /// 3 and 5 and a mask of 6.
    /// </summary>
    private void ParseRow(string configurationRow)
    {
        string[] configurationFields = configurationRow.Split(ITEM_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
        int chartboostDisplayFrequency = int.Parse(configurationFields[0]);
        int rewardedVideoDisplayFrequency = int.Parse(configurationFields[1]);

        SetAdConfiguration(EAdType.Chartboost, chartboostDisplayFrequency);
        SetAdConfiguration(EAdType.RewardedVideo, rewardedVideoDisplayFrequency);

        // With a frequency of 0 or less, the previous provider list is kept.
        if (rewardedVideoDisplayFrequency > 0)
        {
            ERewarderVideoType rewardedVideoType = (ERewarderVideoType)int.Parse(configurationFields[2]);

            ((AdRewardedVideoConfiguration)m_AdConfigurations[EAdType.RewardedVideo]).RewardedVideoType = rewardedVideoType;
        }
    }

    private void SetAdConfiguration(EAdType adType, int displayFrequency)
    {
        AdConfiguration adConfiguration = m_AdConfigurations[adType];

        adConfiguration.DisplayFrequency = displayFrequency;
    }

	#region Helper Class

	/// <summary>
	/// FromLastDisplay counts HandleAds calls since the last display and is not reset when a new
	/// frequency arrives.
	/// </summary>
	private class AdConfiguration
	{
		public AdConfiguration()
		{

		}

		public int DisplayFrequency
		{
			get;
			set;
		}

		public int FromLastDisplay
		{
			get;
			set;
		}

		public bool Enabled
		{
			get
			{
				return DisplayFrequency > 0;
			}
		}
	}

	private class AdRewardedVideoConfiguration : AdConfiguration
	{
		private List<ERewarderVideoType> rewardedVideoTypes = new List<ERewarderVideoType>();
		
		public AdRewardedVideoConfiguration() : base()
		{
		}

		/// <summary>
		/// Setter only: rebuilds the list in a fixed order with each of the three provider values
		/// whose bits overlap the mask.
		/// </summary>
		public ERewarderVideoType RewardedVideoType
		{
			set
			{
				rewardedVideoTypes.Clear();
				TryAddRewardedVideoType(ERewarderVideoType.Applifier, value);
				TryAddRewardedVideoType(ERewarderVideoType.Vungle, value);
				TryAddRewardedVideoType(ERewarderVideoType.SponsorPay, value);
			}
		}

		public List<ERewarderVideoType> RewardedVideoTypes
		{
			get
			{
				return this.rewardedVideoTypes;
			}
		}

		private void TryAddRewardedVideoType(ERewarderVideoType rewardedVideoType, ERewarderVideoType value)
		{
			if(((int)value & (int)rewardedVideoType) > 0)
			{
				this.rewardedVideoTypes.Add(rewardedVideoType);
			}
		}
	}

	#endregion
}
