/*
 * Coordinates caching and showing one interstitial ad through CPlatform callbacks, with m_Cached
 * marking a ready ad and m_ShowInterstitial a pending show request. Init registers the callbacks
 * and must run before any caching.
 */
using UnityEngine;

public class CChartBoostHelper : MonoBehaviour
{
    /// <summary>
    /// A show request is pending. A freshly cached ad is shown at once instead of being kept, and
    /// the request is then served.
    /// </summary>
    bool m_ShowInterstitial = false;
    /// <summary>
    /// True once an ad is cached with no request waiting; cleared when that ad is shown.
    /// </summary>
    bool m_Cached = false;

	public void Init()
	{
        CPlatform.RegisterDidCacheChartBoostInterstitial(DidCacheInterstitial);
        CPlatform.RegisterDidFailToLoadChartBoostInterstitial(FailToLoadInterstitial);
		
        CPlatform.InitChartBoost("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
	}

    public void CacheInterstitial()
    {
        // Requests a new ad only when none is ready.
        if (!m_Cached)
        {
            CPlatform.CacheChartBoostInterstitial("Default");
        }
        else
        {
            Debug.Log("CChartBoostHelper: Using cached interstitial.");
        }
    }

	public void ShowInterstitial()
	{
        // Without a ready ad the request waits for DidCacheInterstitial, so it is served only
        // after a cache request succeeds.
        m_ShowInterstitial = true;
        if (m_Cached)
        {
            m_Cached = false;
            m_ShowInterstitial = false;
            CPlatform.ShowChartBoostInterstitial("Default");
        }
	}

    public void SuppressInterstitial()
    {
        m_ShowInterstitial = false;
    }
	
    void DidCacheInterstitial(string msg)
    {
        if (m_ShowInterstitial)
        {
            m_ShowInterstitial = false;
            CPlatform.ShowChartBoostInterstitial("Default");
        }
        else
        {
            m_Cached = true;
        }
    }
	
	void FailToLoadInterstitial(string msg)
	{
		// A pending show request stays set after a failure.
		CEventHelper.LogError ("FailToLoadInterstitial", msg);
	}
}
