using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// The start program kept open: commands go in one at a time and `show` reads the screen back,
/// so a test can play the way a person does, from what the screen shows.
/// </summary>
public sealed class HostSession : IDisposable
{
	readonly Process m_Process;
	public readonly string Prefs;

	/// <summary>
	/// Every screen read so far.
	/// </summary>
	public readonly System.Text.StringBuilder Seen = new System.Text.StringBuilder();

	readonly System.Text.StringBuilder m_Log = new System.Text.StringBuilder();

	/// <summary>
	/// Whether the game or a stand-in wrote the text to the log (standard error) within a few
	/// seconds; the log comes on its own pipe, so it may trail the screen.
	/// </summary>
	public bool Logged(string text)
	{
		for (int i = 0; i < 50; i++)
		{
			lock (m_Log)
			{
				if (m_Log.ToString().Contains(text))
				{
					return true;
				}
			}
			System.Threading.Thread.Sleep(100);
		}
		return false;
	}

	public HostSession(string prefs, params string[] args)
	{
		Prefs = HostRun.NewPrefs(prefs);
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "host.dll"));
		List<string> all = new List<string> { "--prefs", Prefs, "--seed", "3" };
		if (Array.IndexOf(args, "--config-server") < 0)
		{
			all.AddRange(new string[] { "--config-server", "http://127.0.0.1:1" });
		}
		all.AddRange(args);
		foreach (string a in all)
		{
			info.ArgumentList.Add(a);
		}
		m_Process = Process.Start(info);
		m_Process.ErrorDataReceived += (s, e) => { lock (m_Log) { m_Log.AppendLine(e.Data); } };
		m_Process.BeginErrorReadLine();
	}

	public void Send(params string[] commands)
	{
		foreach (string c in commands)
		{
			m_Process.StandardInput.WriteLine(c);
		}
		m_Process.StandardInput.Flush();
	}

	/// <summary>
	/// Everything printed since the last call, up to and including the screen.
	/// </summary>
	public string Show()
	{
		Send("show");
		List<string> lines = new List<string>();
		bool camera = false;
		string line;
		while ((line = m_Process.StandardOutput.ReadLine()) != null && !(camera && line.Length == 0))
		{
			camera |= line.StartsWith("camera:");
			lines.Add(line);
		}
		string screen = string.Join("\n", lines);
		Seen.AppendLine(screen);
		return screen;
	}

	/// <summary>
	/// Quits the game and returns the saved preferences.
	/// </summary>
	public string Quit()
	{
		Send("quit");
		m_Process.StandardOutput.ReadToEnd();
		m_Process.WaitForExit();
		return File.ReadAllText(Prefs);
	}

	public void Dispose()
	{
		if (!m_Process.HasExited)
		{
			m_Process.Kill();
		}
	}

	/// <summary>
	/// A flying item that can be thrown now (its score shows): the object name, the item and where
	/// it is on the screen.
	/// </summary>
	public static Match Item(string screen)
	{
		foreach (string suffix in new string[] { "", "_split" })
		{
			Match m = Regex.Match(screen, "picture (flying_object" + suffix + "): (.*) at (\\d+),(\\d+)");
			if (m.Success && screen.Contains("text item_score" + suffix + ":"))
			{
				return m;
			}
		}
		return null;
	}

	/// <summary>
	/// Pipe labels as last seen: during a blackout they are remembered, as a player does.
	/// </summary>
	readonly Dictionary<string, string> m_Labels = new Dictionary<string, string>();

	/// <summary>
	/// The pipe whose label is one of the item's words; the other labelled pipes go to others.
	/// </summary>
	string RightPipe(string screen, string itemName, List<string> others)
	{
		MatchCollection labels = Regex.Matches(screen, "text (pipe0\\d)text: (.*)");
		if (labels.Count > 0)
		{
			m_Labels.Clear();
			foreach (Match m in labels)
			{
				m_Labels[m.Groups[1].Value] = m.Groups[2].Value;
			}
		}
		string right = null;
		foreach (KeyValuePair<string, string> label in m_Labels)
		{
			if (right == null && (" " + itemName + " ").Contains(" " + label.Value + " "))
			{
				right = label.Key;
			}
			else
			{
				others.Add(label.Key);
			}
		}
		return right;
	}

	/// <summary>
	/// Throws each flying item to its pipe (or to a wrong one) until the round-end buttons show or
	/// the time runs out; zaps cacti and takes offered tutorial bottles. Returns the last screen.
	/// </summary>
	public string Play(float seconds, bool wrong = false, int throws = int.MaxValue)
	{
		string screen = Show();
		for (float t = 0f; t < seconds && throws > 0; t += 0.2f)
		{
			if (screen.Contains("buttons: ") && (screen.Contains("ReplayButton") || screen.Contains("SaveMeBottle")))
			{
				break;
			}
			Match bottle = Regex.Match(screen, "tutorial_bottle_\\w+");
			Match item = Item(screen);
			List<string> others = new List<string>();
			if (bottle.Success && screen.Contains("buttons: ") && screen.Substring(screen.IndexOf("buttons: ")).Contains(bottle.Value))
			{
				Send("tap " + bottle.Value, "wait 0.3");
			}
			else if (item != null && item.Groups[2].Value.Contains("cactus"))
			{
				int x = int.Parse(item.Groups[3].Value);
				Send("touch2 " + Math.Max(0, x - 200) + "," + item.Groups[4].Value + " " + (x + 200) + "," + item.Groups[4].Value + " 0.2", "wait 0.3");
			}
			else if (item != null)
			{
				string right = RightPipe(screen, item.Groups[2].Value, others);
				Send("drag " + item.Groups[1].Value + " " + (wrong ? others[0] : right) + "collider 0.15", "wait 0.3");
				throws--;
			}
			else
			{
				Send("wait 0.2");
			}
			screen = Show();
		}
		return screen;
	}
}
