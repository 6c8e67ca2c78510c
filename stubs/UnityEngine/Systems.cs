// Stand-in for the engine's services (UnityEngine): Time from frames and timeScale, a seedable
// Random, PlayerPrefs kept in a file, Debug, Application, Input touches, Resources from a folder,
// immediate-mode GUI (recorded, not drawn), AnimationCurve, WWW over real HTTP, and the device
// bits (Handheld, iPhone). Settings that a device would fix are fields of UnityStub.Engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using UnityStub;

namespace UnityStub
{
	public static partial class Engine
	{
		/// <summary>
		/// File that PlayerPrefs reads at first use and writes on Save; null keeps them in memory.
		/// </summary>
		public static string PrefsFile;

		/// <summary>
		/// Folder that Resources.Load reads (the game's Resources folder, copied beside the build).
		/// </summary>
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// Host name to base URL, e.g. "game-config.example" to "http://127.0.0.1:8765": WWW sends
		/// a request for that host to the base URL with the same path and query.
		/// </summary>
		public static readonly Dictionary<string, string> WwwHosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public static UnityEngine.iPhoneGeneration DeviceGeneration = UnityEngine.iPhoneGeneration.iPhone4;

		public static void SetTouches(UnityEngine.Touch[] touches) { UnityEngine.Input.SetTouches(touches); }
	}
}

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static float maximumDeltaTime = 1f / 3f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float frameTime)
		{
			frameCount++;
			realtimeSinceStartup += frameTime;
			deltaTime = frameTime * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			timeScale = 1f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static int seed
		{
			set { s_Random = new System.Random(value); }
		}

		/// <summary>
		/// Both ends included.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)s_Random.NextDouble(); }

		/// <summary>
		/// The upper end excluded; min when the range is empty.
		/// </summary>
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }

		public static float value { get { return (float)s_Random.NextDouble(); } }
	}

	/// <summary>
	/// The file holds one value a line: type, key and value, tab-separated ("int", "float" or
	/// "string"; tabs, newlines and backslashes in strings escaped).
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_LoadedFrom;

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null || s_LoadedFrom != Engine.PrefsFile)
				{
					s_LoadedFrom = Engine.PrefsFile;
					s_Values = new Dictionary<string, object>();
					if (s_LoadedFrom != null && File.Exists(s_LoadedFrom))
					{
						foreach (string line in File.ReadAllLines(s_LoadedFrom))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
							{
								continue;
							}
							if (parts[0] == "int")
							{
								s_Values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
							}
							else if (parts[0] == "float")
							{
								s_Values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
							}
							else if (parts[0] == "string")
							{
								s_Values[parts[1]] = Unescape(parts[2]);
							}
						}
					}
				}
				return s_Values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : (c == 'n' ? '\n' : c));
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void Save()
		{
			if (Engine.PrefsFile == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				if (pair.Value is int)
				{
					lines.Add("int\t" + pair.Key + "\t" + ((int)pair.Value).ToString(CultureInfo.InvariantCulture));
				}
				else if (pair.Value is float)
				{
					lines.Add("float\t" + pair.Key + "\t" + ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
				}
				else
				{
					lines.Add("string\t" + pair.Key + "\t" + Escape((string)pair.Value));
				}
			}
			File.WriteAllLines(Engine.PrefsFile, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.WriteLine(message); }
		public static void LogError(object message) { Engine.Log.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		IPhonePlayer = 8
	}

	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Portuguese = 28,
		Spanish = 34
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isLoadingLevel { get { return Engine.IsLoadingLevel; } }

		/// <summary>
		/// Loads at the end of the current frame.
		/// </summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void OpenURL(string url) { Engine.Output("OpenURL " + url); }
		public static void Quit() { Engine.Quit(); }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];

		internal static void SetTouches(Touch[] touches) { s_Touches = touches; }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".bytes", ".json", ".csv", ".xml" };

		/// <summary>
		/// A text file under the resources folder loads as a TextAsset. Art is not shipped, so any
		/// other path gives a blank Texture2D named after it.
		/// </summary>
		public static Object Load(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			foreach (string ext in s_TextExtensions)
			{
				string file = Path.Combine(Engine.ResourcesRoot, path + ext);
				if (File.Exists(file))
				{
					return new TextAsset { name = name, text = File.ReadAllText(file) };
				}
			}
			return new Texture2D(1, 1) { name = name };
		}
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public RectOffset overflow = new RectOffset();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			alignment = other.alignment;
			fontSize = other.fontSize;
			normal = new GUIStyleState { textColor = other.normal.textColor };
			padding = new RectOffset { left = other.padding.left, right = other.padding.right, top = other.padding.top, bottom = other.padding.bottom };
			overflow = new RectOffset { left = other.overflow.left, right = other.overflow.right, top = other.overflow.top, bottom = other.overflow.bottom };
		}
	}

	public class GUISkin
	{
		public GUIStyle horizontalSlider = new GUIStyle();
	}

	/// <summary>
	/// Nothing is drawn; the labels and toggles of the last OnGUI pass are kept for the start
	/// program to print.
	/// </summary>
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin = new GUISkin();
		public static readonly List<string> LastFrame = new List<string>();

		internal static void BeginFrame()
		{
			LastFrame.Clear();
			matrix = Matrix4x4.identity;
		}

		public static void Label(Rect position, string text) { LastFrame.Add("label: " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { LastFrame.Add("label: " + text); }

		public static bool Toggle(Rect position, bool value, string text)
		{
			LastFrame.Add("toggle: " + (value ? "on" : "off"));
			return value;
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
		{
			return value;
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Output("(vibrate)"); }
	}

	public enum iPhoneGeneration
	{
		iPhone = 1,
		iPhone3G = 2,
		iPhone3GS = 3,
		iPodTouch1Gen = 4,
		iPodTouch2Gen = 5,
		iPodTouch3Gen = 6,
		iPad1Gen = 7,
		iPhone4 = 8,
		iPodTouch4Gen = 9,
		iPhone4S = 11,
		iPhone5 = 13
	}

	public static class iPhone
	{
		public static iPhoneGeneration generation { get { return Engine.DeviceGeneration; } }
	}

	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public WrapMode preWrapMode = WrapMode.ClampForever;
		public WrapMode postWrapMode = WrapMode.ClampForever;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>
		/// Hermite interpolation between the keys by their tangents; outside the keys the wrap
		/// modes clamp, loop or ping-pong the time.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
			{
				return 0f;
			}
			float start = keys[0].time;
			float end = keys[keys.Length - 1].time;
			float length = end - start;
			WrapMode mode = time < start ? preWrapMode : (time > end ? postWrapMode : WrapMode.ClampForever);
			if (length > 0f && (mode == WrapMode.Loop || mode == WrapMode.PingPong))
			{
				float t = (time - start) / length;
				float cycle = (float)Math.Floor(t);
				float frac = t - cycle;
				if (mode == WrapMode.PingPong && ((int)cycle & 1) != 0)
				{
					frac = 1f - frac;
				}
				time = start + frac * length;
			}
			if (time <= start)
			{
				return keys[0].value;
			}
			if (time >= end)
			{
				return keys[keys.Length - 1].value;
			}
			int i = 0;
			while (time > keys[i + 1].time)
			{
				i++;
			}
			Keyframe k0 = keys[i];
			Keyframe k1 = keys[i + 1];
			float dt = k1.time - k0.time;
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent +
				(-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}

		/// <summary>
		/// A straight line between two keys.
		/// </summary>
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}
	}

	/// <summary>
	/// Downloads with a real HTTP GET (or reads a file:// path) when created; the hosts in
	/// UnityStub.Engine.WwwHosts are sent to their local replacement.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		byte[] m_Bytes;

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return m_Bytes == null ? null : System.Text.Encoding.UTF8.GetString(m_Bytes); } }

		public Texture2D texture
		{
			get { return m_Bytes == null ? null : new Texture2D(1, 1) { name = url }; }
		}

		/// <summary>
		/// Releases the downloaded data.
		/// </summary>
		public void Dispose() { m_Bytes = null; }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
					return;
				}
				string target;
				if (Engine.WwwHosts.TryGetValue(uri.Host, out target))
				{
					uri = new Uri(target.TrimEnd('/') + uri.PathAndQuery);
				}
				using (HttpResponseMessage response = s_Client.GetAsync(uri).GetAwaiter().GetResult())
				{
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}
}
