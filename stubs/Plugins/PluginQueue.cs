// Shared by the plugin stand-ins: an SDK's answer is delivered on a later frame, from an object
// that survives level loads, as the native SDKs answer through the engine's message queue.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginQueue : MonoBehaviour
{
	static PluginQueue s_Instance;
	static readonly List<KeyValuePair<float, Action>> s_Pending = new List<KeyValuePair<float, Action>>();

	/// <summary>
	/// Runs the answer on the first frame that starts at least delay seconds (device time) from
	/// now, and never in the frame of the call.
	/// </summary>
	public static void Later(Action answer, float delay = 0f)
	{
		if (s_Instance == null)
		{
			GameObject go = new GameObject("PluginQueue");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<PluginQueue>();
			s_Pending.Clear();
		}
		s_Pending.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + delay, answer));
	}

	void Update()
	{
		foreach (KeyValuePair<float, Action> pending in s_Pending.ToArray())
		{
			if (pending.Key < Time.realtimeSinceStartup)
			{
				s_Pending.Remove(pending);
				pending.Value();
			}
		}
	}
}
