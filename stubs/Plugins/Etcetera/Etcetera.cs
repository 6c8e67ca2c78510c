// Stand-in for the Etcetera plugin (alerts, mail, review prompt, push registration). Alerts are
// printed and stay open until PressAlertButton (the start's `alert LABEL`) answers one of their
// buttons. There is no push service, so a push registration fails on a later frame.
using System;
using System.Collections;
using UnityEngine;

[Flags]
public enum P31RemoteNotificationType
{
	None = 0,
	Badge = 1,
	Sound = 2,
	Alert = 4
}

public static class EtceteraManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action<string> remoteRegistrationSucceededEvent;
	public static event Action<string> remoteRegistrationFailedEvent;
	public static event Action<string> urbanAirshipRegistrationFailedEvent;
	public static event Action<IDictionary> remoteNotificationReceivedEvent;
	public static event Action<IDictionary> remoteNotificationReceivedAtLaunchEvent;

	internal static void AlertButtonClicked(string label) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(label); }
	internal static void RemoteRegistrationFailed(string error) { if (remoteRegistrationFailedEvent != null) remoteRegistrationFailedEvent(error); }
}

public static class EtceteraBinding
{
	static string[] s_OpenAlertButtons;

	/// <summary>
	/// Presses a button of the open alert by its label; false when no open alert has it.
	/// </summary>
	public static bool PressAlertButton(string label)
	{
		if (s_OpenAlertButtons == null || Array.IndexOf(s_OpenAlertButtons, label) < 0)
		{
			return false;
		}
		s_OpenAlertButtons = null;
		PluginQueue.Later(() => EtceteraManager.AlertButtonClicked(label));
		return true;
	}

	public static void showAlertWithTitleMessageAndButtons(string title, string message, string[] buttons)
	{
		s_OpenAlertButtons = buttons;
		UnityStub.Engine.Output("Alert: " + title + (string.IsNullOrEmpty(message) ? "" : " - " + message) + " [" + string.Join("] [", buttons) + "]");
	}

	public static bool isEmailAvailable() { return true; }

	public static void showMailComposer(string toAddress, string subject, string body, bool isHTML)
	{
		UnityStub.Engine.Output("Mail to " + toAddress + ": " + subject + " - " + body);
	}

	public static void askForReview(string title, string message, string iTunesAppId)
	{
		UnityStub.Engine.Output("Review prompt: " + title + " - " + message);
	}

	public static void setUrbanAirshipCredentials(string appKey, string appSecret) { }

	public static void registerForRemoteNotifcations(P31RemoteNotificationType types)
	{
		UnityStub.Engine.Log.WriteLine("Etcetera: push registration requested for " + types);
		PluginQueue.Later(() => EtceteraManager.RemoteRegistrationFailed("no push service on this device"));
	}
}
