// Stand-in for the Tapjoy plugin (offer wall, full-screen ads, banners, tap points). There are no
// offers or ads and the balance is 0 points: calls are printed and spending fails.
using System;

public enum TapjoyAdPosition
{
	TopCenter,
	BottomCenter
}

public static class TapjoyManager
{
	public static event Action fullscreenAdDidLoadEvent;
	public static event Action<int> tapPointsReceivedEvent;
	public static event Action receiveTapPointsFailedEvent;
	public static event Action<int> tapPointsSpentEvent;
	public static event Action spendTapPointsFailedEvent;

	internal static void TapPointsReceived(int points) { if (tapPointsReceivedEvent != null) tapPointsReceivedEvent(points); }
	internal static void SpendTapPointsFailed() { if (spendTapPointsFailedEvent != null) spendTapPointsFailedEvent(); }
}

public static class TapjoyBinding
{
	/// <summary>
	/// Both keys and the logging flag are ignored, whereas the plugin would connect to the service
	/// here.
	/// </summary>
	public static void init(string applicationId, string secretKey, bool enableLogging) { }

	public static void createBanner(TapjoyAdPosition position) { UnityStub.Engine.Output("Tapjoy: no banner to show at " + position); }
	public static void destroyBanner() { }

	public static void getFullScreenAd() { UnityStub.Engine.Log.WriteLine("Tapjoy: full-screen ad requested (none available)"); }
	public static bool isFullscreenAdReady() { return false; }
	public static void showFullScreenAd() { UnityStub.Engine.Output("Tapjoy: no full-screen ad to show"); }

	public static void showOffers() { UnityStub.Engine.Output("Tapjoy: offer wall has no offers"); }

	public static void getTapPoints() { PluginQueue.Later(() => TapjoyManager.TapPointsReceived(0)); }

	/// <summary>
	/// Every spend fails, whatever the amount.
	/// </summary>
	public static void spendTapPoints(int points) { PluginQueue.Later(TapjoyManager.SpendTapPointsFailed); }
}
