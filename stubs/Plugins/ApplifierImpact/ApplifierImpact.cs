// Stand-in for the Applifier Impact plugin (rewarded videos). It has no campaigns, so it reports
// nothing available; a show request is only printed.
public static class ApplifierImpactMobile
{
	public delegate void ApplifierImpactCampaignsAvailable();
	public delegate void ApplifierImpactCampaignsFetchFailed();
	public delegate void ApplifierImpactOpen();
	public delegate void ApplifierImpactClose();
	public delegate void ApplifierImpactVideoStarted();
	public delegate void ApplifierImpactVideoCompleted(string rewardItemKey, bool skipped);

	public static bool isSupported() { return true; }
	public static bool canShowCampaigns() { return false; }
	public static bool canShowImpact() { return false; }

	public static bool showImpact()
	{
		UnityStub.Engine.Output("Applifier: no video to show");
		return false;
	}

	/// <summary>
	/// The delegates are dropped, so none of these callbacks ever fires here, unlike the plugin,
	/// which calls them as campaigns load and videos open, play and close.
	/// </summary>
	public static void setCampaignsAvailableDelegate(ApplifierImpactCampaignsAvailable action) { }
	public static void setCampaignsFetchFailedDelegate(ApplifierImpactCampaignsFetchFailed action) { }
	public static void setOpenDelegate(ApplifierImpactOpen action) { }
	public static void setCloseDelegate(ApplifierImpactClose action) { }
	public static void setVideoStartedDelegate(ApplifierImpactVideoStarted action) { }
	public static void setVideoCompletedDelegate(ApplifierImpactVideoCompleted action) { }
}
