using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityStub;

/// <summary>
/// The phone: registers the scenes, runs frames of 1/60 s, delivers touches at objects or pixels
/// and prints what the screen shows. Commands are those of the start program.
/// </summary>
public static class Device
{
	public const string ConfigHost = "game-config.example";
	public const string AdsConfigHost = "ads-config.example";

	/// <summary>
	/// Registers the scenes and loads the first one.
	/// </summary>
	public static void Start(string scene, int width, int height, string prefsFile, int? seed, string configServer, string friendsFile)
	{
		Engine.Reset();
		Engine.SetScreen(width, height);
		Engine.PrefsFile = prefsFile;
		Engine.WwwHosts.Clear();
		Engine.WwwHosts[ConfigHost] = configServer;
		Engine.WwwHosts[AdsConfigHost] = configServer;
		GameCenterBinding.FriendsFile = friendsFile;
		if (seed.HasValue)
		{
			UnityEngine.Random.seed = seed.Value;
		}
		// The project's script execution order: the game logic after the screens it looks up.
		Engine.SetExecutionOrder(typeof(CGameLogic), 100);
		Engine.RegisterScene("Start", OtherScenes.BuildStart);
		Engine.RegisterScene("Menu", OtherScenes.BuildMenu);
		foreach (string name in new string[] { "GameToolkitSmall", "GameToolkitMedium", "GameToolkitLarge" })
		{
			Engine.RegisterScene(name, GameScene.Build);
		}
		Engine.LoadLevelNow(scene);
	}

	public static void Frames(int count, params Touch[][] touches)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
		{
			Engine.SetTouches(i < touches.Length ? touches[i] : new Touch[0]);
			Engine.RunFrame();
		}
	}

	public static void Wait(float seconds) { Frames(FrameCount(seconds)); }

	static int FrameCount(float seconds) { return Mathf.Max(1, (int)Math.Round(seconds * 60f)); }

	static Touch Finger(int id, Vector2 at, TouchPhase phase)
	{
		return new Touch { fingerId = id, position = at, phase = phase, deltaTime = Engine.FrameTime };
	}

	/// <summary>
	/// One finger down at a point, held for the given time, up at another point; in between it
	/// moves in a straight line (or stays, when both points are the same).
	/// </summary>
	public static void Stroke(Vector2 from, Vector2 to, float seconds)
	{
		int steps = FrameCount(seconds);
		List<Touch[]> frames = new List<Touch[]> { new Touch[] { Finger(0, from, TouchPhase.Began) } };
		for (int i = 1; i <= steps; i++)
		{
			Vector2 at = from + (to - from) * ((float)i / steps);
			frames.Add(new Touch[] { Finger(0, at, from == to ? TouchPhase.Stationary : TouchPhase.Moved) });
		}
		frames.Add(new Touch[] { Finger(0, to, TouchPhase.Ended) });
		Frames(frames.Count, frames.ToArray());
	}

	public static void Tap(Vector2 at)
	{
		Frames(2, new Touch[] { Finger(0, at, TouchPhase.Began) }, new Touch[] { Finger(0, at, TouchPhase.Ended) });
	}

	/// <summary>
	/// Two fingers down together, held, and lifted together.
	/// </summary>
	public static void TwoFingers(Vector2 a, Vector2 b, float seconds)
	{
		List<Touch[]> frames = new List<Touch[]> { new Touch[] { Finger(0, a, TouchPhase.Began), Finger(1, b, TouchPhase.Began) } };
		for (int i = 0; i < FrameCount(seconds); i++)
		{
			frames.Add(new Touch[] { Finger(0, a, TouchPhase.Stationary), Finger(1, b, TouchPhase.Stationary) });
		}
		frames.Add(new Touch[] { Finger(0, a, TouchPhase.Ended), Finger(1, b, TouchPhase.Ended) });
		Frames(frames.Count, frames.ToArray());
	}

	/// <summary>
	/// "X,Y" in pixels, or the screen point of an active object found by name or path.
	/// </summary>
	public static Vector2 Point(string target)
	{
		string[] xy = target.Split(',');
		float x;
		float y;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) &&
			float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
		{
			return new Vector2(x, y);
		}
		GameObject go = GameObject.Find(target);
		if (go == null)
		{
			throw new ArgumentException("no active object '" + target + "'");
		}
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	static bool InView(Camera camera, Vector3 position)
	{
		Vector3 p = camera.WorldToScreenPoint(position);
		return p.z > 0f && p.x >= 0f && p.x <= camera.pixelWidth && p.y >= 0f && p.y <= camera.pixelHeight;
	}

	static bool Shown(GameObject go)
	{
		Renderer r = go.renderer;
		return go.activeInHierarchy && (r == null || r.enabled);
	}

	/// <summary>
	/// The active camera, then every visible text mesh, picture, other shape, touchable button and
	/// emitting effect in its view, by object name, and the GUI drawn in the last frame; a blank
	/// line ends it.
	/// </summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		Camera camera = Camera.main;
		if (camera == null)
		{
			return "no camera\n";
		}
		Vector3 cp = camera.transform.position;
		sb.AppendFormat(CultureInfo.InvariantCulture, "camera: {0} at ({1:F0}, {2:F0})\n", camera.name, cp.x, cp.y);
		List<string> buttons = new List<string>();
		List<string> shown = new List<string>();
		foreach (GameObject go in Engine.Objects)
		{
			if (!Shown(go) || !InView(camera, go.transform.position))
			{
				continue;
			}
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			if (text != null && text.color.a > 0.05f && !string.IsNullOrEmpty(text.CommittedText))
			{
				sb.AppendFormat("text {0}: {1}\n", go.name, text.CommittedText.Replace("\n", " / "));
			}
			Renderer renderer = go.renderer;
			if (renderer != null && renderer.sharedMaterial != null && renderer.sharedMaterial.mainTexture != null &&
				!string.IsNullOrEmpty(renderer.sharedMaterial.mainTexture.name))
			{
				Vector3 at = camera.WorldToScreenPoint(go.transform.position);
				if (renderer.sharedMaterial.color.a > 0.05f)
				sb.AppendFormat(CultureInfo.InvariantCulture, "picture {0}: {1} at {2:F0},{3:F0}\n", go.name, renderer.sharedMaterial.mainTexture.name, at.x, at.y);
			}
			else if (renderer != null && text == null && (renderer.sharedMaterial == null || renderer.sharedMaterial.color.a > 0.05f))
			{
				shown.Add(go.name);
			}
			CTouchCollider touch = go.GetComponent<CTouchCollider>();
			BoxCollider box = go.GetComponent<BoxCollider>();
			if ((touch != null && touch.m_Touchable) || (box != null && box.enabled && box.isTrigger))
			{
				buttons.Add(go.name);
			}
			ParticleSystem particles = go.GetComponent<ParticleSystem>();
			if (particles != null && particles.enableEmission && particles.emissionRate > 0f)
			{
				sb.AppendFormat("effect {0}\n", go.name);
			}
		}
		if (shown.Count > 0)
		{
			sb.AppendFormat("shown: {0}\n", string.Join(", ", shown.ToArray()));
		}
		if (buttons.Count > 0)
		{
			sb.AppendFormat("buttons: {0}\n", string.Join(", ", buttons.ToArray()));
		}
		foreach (string line in GUI.LastFrame)
		{
			sb.AppendFormat("gui {0}\n", line);
		}
		return sb.Append('\n').ToString();
	}

	static float Seconds(string[] args, int index, float fallback)
	{
		return args.Length > index ? float.Parse(args[index], CultureInfo.InvariantCulture) : fallback;
	}

	/// <summary>
	/// Runs one command line; returns what it prints.
	/// </summary>
	public static string Run(string line)
	{
		string[] args = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (args.Length == 0 || args[0].StartsWith("#"))
		{
			return string.Empty;
		}
		try
		{
			switch (args[0])
			{
				case "wait":
					Wait(Seconds(args, 1, 1f));
					return string.Empty;
				case "show":
					return Show();
				case "tap":
					Tap(Point(args[1]));
					return string.Empty;
				case "hold":
					Vector2 at = Point(args[1]);
					Stroke(at, at, Seconds(args, 2, 1f));
					return string.Empty;
				case "drag":
					Stroke(Point(args[1]), Point(args[2]), Seconds(args, 3, 0.3f));
					return string.Empty;
				case "touch2":
					TwoFingers(Point(args[1]), Point(args[2]), Seconds(args, 3, 0.5f));
					return string.Empty;
				case "alert":
					string label = line.Trim().Substring(5).Trim();
					return EtceteraBinding.PressAlertButton(label) ? string.Empty : "no open alert has a button '" + label + "'\n";
				case "quit":
					Engine.Quit();
					return string.Empty;
				default:
					return "unknown command '" + args[0] + "'\n";
			}
		}
		catch (ArgumentException e)
		{
			return e.Message + "\n";
		}
		catch (IndexOutOfRangeException)
		{
			return "missing argument: " + line + "\n";
		}
	}
}
