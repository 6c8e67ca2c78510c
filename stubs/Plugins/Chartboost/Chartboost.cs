// Stand-in for the Chartboost plugin (interstitial ads). No ad is available: a cache request fails
// on a later frame and a show request is only printed.
using System;

public static class ChartboostManager
{
	public static event Action<string> didCacheInterstitialEvent;
	public static event Action<string> didFailToCacheInterstitialEvent;

	internal static void DidFailToCache(string location) { if (didFailToCacheInterstitialEvent != null) didFailToCacheInterstitialEvent(location); }
}

public static class ChartboostBinding
{
	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession) { }

	public static bool hasCachedInterstitial(string location) { return false; }

	public static void cacheInterstitial(string location)
	{
		UnityStub.Engine.Log.WriteLine("Chartboost: cache interstitial " + location + " (no ad available)");
		PluginQueue.Later(() => ChartboostManager.DidFailToCache(location));
	}

	public static void showInterstitial(string location)
	{
		UnityStub.Engine.Output("Chartboost: no interstitial to show at " + location);
	}
}
