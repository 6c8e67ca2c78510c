// Stand-in for the Flurry analytics plugin: sessions and events are printed to the log.
using System.Collections.Generic;

public static class FlurryBinding
{
	public static void startSession(string apiKey) { UnityStub.Engine.Log.WriteLine("Flurry: session started"); }

	public static void setSessionReportsOnPauseEnabled(bool enabled) { }

	/// <summary>
	/// isTimed is ignored here: the event is only written to the log, and no duration is tracked as
	/// Flurry does for timed events.
	/// </summary>
	public static void logEvent(string eventName, bool isTimed) { UnityStub.Engine.Log.WriteLine("Flurry: " + eventName); }

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> p in parameters)
		{
			pairs.Add(p.Key + "=" + p.Value);
		}
		UnityStub.Engine.Log.WriteLine("Flurry: " + eventName + " {" + string.Join(", ", pairs.ToArray()) + "}");
	}
}
