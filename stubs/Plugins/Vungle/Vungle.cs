// Stand-in for the Vungle plugin (video ads). No ad is ever available; a play request is printed.
using System;
using System.Collections.Generic;

public static class VungleManager
{
	public static event Action<Dictionary<string, object>> vungleMoviePlayedEvent;
	public static event Action<Dictionary<string, object>> vungleStatusUpdateEvent;
	public static event Action vungleViewDidDisappearEvent;
	public static event Action vungleViewWillAppearEvent;
}

public static class VungleBinding
{
	public static void startWithAppId(string appId) { }

	public static bool isAdAvailable() { return false; }

	public static void playModalAd(bool showCloseButtonOnVideo)
	{
		UnityStub.Engine.Output("Vungle: no video to show");
	}
}
