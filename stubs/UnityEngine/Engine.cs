// Stand-in for the engine's player loop (not part of the UnityEngine API): scene registry and
// loading, Awake/OnEnable/Start/Update/LateUpdate/FixedUpdate/OnGUI/OnDisable/OnDestroy/
// OnApplicationQuit with the engine's active and enabled rules, coroutines, deferred Destroy and
// Instantiate. The start program (host/) registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStub
{
	public static partial class Engine
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>
		/// What a person would see or hear on the device (alerts, opened links, dialogs), one line
		/// each.
		/// </summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>
		/// Debug.Log and exception lines.
		/// </summary>
		public static TextWriter Log = Console.Error;

		/// <summary>
		/// Exceptions thrown by game code inside the player loop; they are logged and the loop goes
		/// on, as in the engine.
		/// </summary>
		public static int ExceptionCount;

		public static bool QuitRequested;

		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<CoroutineState> s_Coroutines = new List<CoroutineState>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly HashSet<GameObject> s_DontDestroy = new HashSet<GameObject>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<Type, int> s_ExecutionOrder = new Dictionary<Type, int>();
		static bool s_Loading;
		static string s_PendingLevel;
		static float s_FixedAccumulator;

		public static string LoadedLevelName { get; private set; }
		public static bool IsLoadingLevel { get { return s_Loading || s_PendingLevel != null; } }

		public static IEnumerable<GameObject> Objects { get { return s_Objects.ToArray(); } }

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		/// <summary>
		/// The project's script execution order: behaviours of a type with a higher number get
		/// Awake, Start and the per-frame messages after those with a lower one (default 0).
		/// </summary>
		public static void SetExecutionOrder(Type type, int order) { s_ExecutionOrder[type] = order; }

		static int Order(MonoBehaviour b)
		{
			int order;
			return s_ExecutionOrder.TryGetValue(b.GetType(), out order) ? order : 0;
		}

		static void AddBehaviour(MonoBehaviour b)
		{
			int i = s_Behaviours.Count;
			while (i > 0 && Order(s_Behaviours[i - 1]) > Order(b))
			{
				i--;
			}
			s_Behaviours.Insert(i, b);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>
		/// Clears every object, coroutine and scene registration and restarts time, for a fresh
		/// start in the same process (tests).
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				MarkDestroyed(go);
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();
			s_DontDestroy.Clear();
			s_Scenes.Clear();
			s_PendingLevel = null;
			s_Loading = false;
			LoadedLevelName = null;
			QuitRequested = false;
			ExceptionCount = 0;
			Time.Reset();
			Input.SetTouches(new Touch[0]);
		}

		/// <summary>
		/// Objects created while this runs are loaded with the scene: Awake and OnEnable wait until
		/// the whole scene exists, and prefabs marked with MakePrefab are kept out of it.
		/// </summary>
		public static void LoadLevelNow(string name)
		{
			Action build;
			if (!s_Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.transform.parent == null && !s_DontDestroy.Contains(go))
				{
					DestroyNow(go);
				}
			}
			s_Loading = true;
			LoadedLevelName = name;
			int first = s_Objects.Count;
			try
			{
				build();
			}
			finally
			{
				s_Loading = false;
			}
			HashSet<GameObject> loaded = new HashSet<GameObject>(s_Objects.GetRange(first, s_Objects.Count - first));
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (loaded.Contains(b.gameObject) && !b.m_Destroyed && b.gameObject.activeInHierarchy)
				{
					AwakeAndEnable(b);
				}
			}
		}

		public static void LoadLevel(string name)
		{
			s_PendingLevel = name;
		}

		public static void DontDestroyOnLoad(GameObject go) { s_DontDestroy.Add(go); }

		/// <summary>
		/// Takes a hierarchy built during a scene load out of the scene: it is never awoken, found
		/// or updated, and serves as the original for Instantiate.
		/// </summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.transform.parent = null;
			foreach (GameObject g in Hierarchy(go))
			{
				g.m_IsAsset = true;
				s_Objects.Remove(g);
				foreach (Component c in g.m_Components)
				{
					s_Behaviours.Remove(c as MonoBehaviour);
				}
			}
			return go;
		}

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
			{
				return;
			}
			if (!c.gameObject.m_IsAsset)
			{
				AddBehaviour(b);
			}
			if (!s_Loading && c.gameObject.activeInHierarchy && s_Objects.Contains(c.gameObject))
			{
				AwakeAndEnable(b);
			}
		}

		static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				foreach (GameObject g in Hierarchy(child.gameObject))
				{
					yield return g;
				}
			}
		}

		static void Activate(GameObject root)
		{
			foreach (GameObject go in Hierarchy(root))
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.m_Destroyed && go.activeInHierarchy)
					{
						AwakeAndEnable(b);
					}
				}
			}
		}

		static void AwakeAndEnable(MonoBehaviour b)
		{
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				Send(b, "Awake");
			}
			if (b.m_Enabled && b.gameObject.activeInHierarchy && !b.m_Destroyed)
			{
				Send(b, "OnEnable");
			}
		}

		internal static void SetActive(GameObject go, bool value, bool recursive)
		{
			List<GameObject> nodes = new List<GameObject>(Hierarchy(go));
			List<bool> before = nodes.ConvertAll(g => g.activeInHierarchy);
			if (recursive)
			{
				foreach (GameObject g in nodes)
				{
					g.m_ActiveSelf = value;
				}
			}
			else
			{
				go.m_ActiveSelf = value;
			}
			ActivationChanged(nodes, before);
		}

		internal static void SetParent(Transform t, Transform parent)
		{
			List<GameObject> nodes = new List<GameObject>(Hierarchy(t.gameObject));
			List<bool> before = nodes.ConvertAll(g => g.activeInHierarchy);
			t.SetParentRaw(parent);
			ActivationChanged(nodes, before);
		}

		static void ActivationChanged(List<GameObject> nodes, List<bool> before)
		{
			if (s_Loading)
			{
				return;
			}
			for (int i = 0; i < nodes.Count; i++)
			{
				GameObject g = nodes[i];
				bool now = g.activeInHierarchy;
				if (now == before[i] || !s_Objects.Contains(g))
				{
					continue;
				}
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.m_Destroyed)
					{
						continue;
					}
					if (now)
					{
						AwakeAndEnable(b);
					}
					else
					{
						// Deactivation stops the object's coroutines for good.
						StopAllCoroutines(b);
						if (b.m_Awoken && b.m_Enabled)
						{
							Send(b, "OnDisable");
						}
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b == null || s_Loading || !b.m_Awoken || !b.gameObject.activeInHierarchy)
			{
				return;
			}
			Send(b, b.m_Enabled ? "OnEnable" : "OnDisable");
		}

		internal static GameObject Find(string name)
		{
			bool anchored = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in s_Objects)
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != parts[i])
					{
						match = false;
						break;
					}
				}
				if (match && (!anchored || t.parent == null))
				{
					return go;
				}
			}
			return null;
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !s_PendingDestroy.Contains(obj))
			{
				s_PendingDestroy.Add(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			// Destroying a Transform here removes its whole GameObject, whereas the engine refuses
			// to destroy a Transform component and logs an error instead.
			if (component is Transform)
			{
				go = component.gameObject;
			}
			if (go != null)
			{
				foreach (GameObject g in Hierarchy(go))
				{
					foreach (Component c in g.m_Components)
					{
						SendDestroyMessages(c as MonoBehaviour);
					}
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.m_Children.Remove(go.transform);
				}
				MarkDestroyed(go);
			}
			else if (component != null)
			{
				SendDestroyMessages(component as MonoBehaviour);
				component.gameObject.m_Components.Remove(component);
				component.m_Destroyed = true;
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void SendDestroyMessages(MonoBehaviour b)
		{
			if (b == null || !b.m_Awoken || b.m_Destroyed)
			{
				return;
			}
			StopAllCoroutines(b);
			if (b.m_Enabled && b.gameObject.activeInHierarchy)
			{
				Send(b, "OnDisable");
			}
			Send(b, "OnDestroy");
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (GameObject g in new List<GameObject>(Hierarchy(go)))
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components)
				{
					c.m_Destroyed = true;
					s_Behaviours.Remove(c as MonoBehaviour);
				}
				s_Objects.Remove(g);
				s_DontDestroy.Remove(g);
			}
		}

		/// <summary>
		/// Copies a GameObject (or a component's GameObject) with its children and components.
		/// References that point into the copied hierarchy are pointed at the copies.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject;
			if (source == null && original is Component)
			{
				source = ((Component)original).gameObject;
			}
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.m_Destroyed = false;
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneHierarchy(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Value is Component && !(pair.Value is Transform))
				{
					RemapFields(pair.Value, map);
				}
			}
			clone.name = source.name + "(Clone)";
			clone.transform.position = position.HasValue ? position.Value : source.transform.position;
			clone.transform.rotation = rotation.HasValue ? rotation.Value : source.transform.rotation;
			clone.transform.localScale = source.transform.lossyScale;
			if (!s_Loading)
			{
				Activate(clone);
			}
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform t = go.transform;
			t.localScale = source.transform.localScale;
			if (parent != null)
			{
				t.SetParentRaw(parent);
			}
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component copy = c.CloneComponent();
				copy.m_GameObject = go;
				copy.m_Destroyed = false;
				MonoBehaviour b = copy as MonoBehaviour;
				if (b != null)
				{
					b.m_Awoken = false;
					b.m_Started = false;
					AddBehaviour(b);
				}
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				CloneHierarchy(child.gameObject, t, map);
			}
			return go;
		}

		static void RemapFields(object target, Dictionary<Object, Object> map)
		{
			for (Type type = target.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
					BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(target);
					Object obj = value as Object;
					Object mapped;
					if (!ReferenceEquals(obj, null))
					{
						if (map.TryGetValue(obj, out mapped))
						{
							f.SetValue(target, mapped);
						}
					}
					else if (value is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						Array array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
						{
							Object element = array.GetValue(i) as Object;
							if (!ReferenceEquals(element, null) && map.TryGetValue(element, out mapped))
							{
								array.SetValue(mapped, i);
							}
						}
						f.SetValue(target, array);
					}
					else if (value is IList && f.FieldType.IsGenericType &&
						typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
					{
						IList list = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object element in (IList)value)
						{
							Object e = element as Object;
							list.Add(!ReferenceEquals(e, null) && map.TryGetValue(e, out mapped) ? mapped : element);
						}
						f.SetValue(target, list);
					}
				}
			}
		}

		// ---------------------------------------------------------------- messages

		static MethodInfo FindMethod(Type type, string name, Type[] args)
		{
			string key = type.FullName + "." + name + "/" + args.Length;
			MethodInfo method;
			if (!s_Methods.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
						BindingFlags.DeclaredOnly, null, args, null);
				}
				s_Methods[key] = method;
			}
			return method;
		}

		static void Send(MonoBehaviour b, string message)
		{
			MethodInfo method = FindMethod(b.GetType(), message, Type.EmptyTypes);
			if (method == null)
			{
				return;
			}
			try
			{
				object result = method.Invoke(b, null);
				// A message written as a coroutine runs as one.
				if (result is IEnumerator && b.gameObject.activeInHierarchy)
				{
					StartCoroutine(b, (IEnumerator)result, null);
				}
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		public static void LogException(Exception e)
		{
			ExceptionCount++;
			Log.WriteLine("Exception: " + e);
		}

		// ---------------------------------------------------------------- coroutines

		internal sealed class CoroutineState
		{
			public MonoBehaviour Owner;
			public IEnumerator Routine;
			public string Name;
			public bool Finished;
			public bool Stopped;
			public int ResumeFrame;
			public float ResumeTime;
			public WWW Download;
			public CoroutineState Child;
			public readonly List<CoroutineState> Waiters = new List<CoroutineState>();
		}

		internal static IEnumerator InvokeCoroutineMethod(MonoBehaviour owner, string methodName, object value)
		{
			MethodInfo method = FindMethod(owner.GetType(), methodName, value == null ? Type.EmptyTypes : new Type[] { value.GetType() });
			if (method == null && value != null)
			{
				foreach (MethodInfo m in owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == methodName && m.GetParameters().Length == 1)
					{
						method = m;
					}
				}
			}
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			try
			{
				return (IEnumerator)method.Invoke(owner, value == null ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// Runs to the first yield at once. The coroutine joins the running list only after that
		/// step, so a StopCoroutine by name inside its own first step stops only earlier ones.
		/// </summary>
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			CoroutineState state = new CoroutineState { Owner = owner, Routine = routine, Name = name };
			Coroutine handle = new Coroutine { m_State = state };
			Step(state);
			if (!state.Finished)
			{
				s_Coroutines.Add(state);
			}
			return handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (CoroutineState s in s_Coroutines)
			{
				if (s.Owner == owner && s.Name == name)
				{
					s.Stopped = true;
				}
			}
		}

		static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (CoroutineState s in s_Coroutines)
			{
				if (ReferenceEquals(s.Owner, owner))
				{
					s.Stopped = true;
				}
			}
		}

		static void Step(CoroutineState state)
		{
			for (int guard = 0; guard < 10000; guard++)
			{
				bool more;
				try
				{
					more = state.Routine.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					more = false;
				}
				if (state.Stopped)
				{
					return;
				}
				if (!more)
				{
					Finish(state);
					return;
				}
				object current = state.Routine.Current;
				Coroutine child = current as Coroutine;
				if (child != null)
				{
					if (child.m_State.Finished || child.m_State.Stopped)
					{
						continue;
					}
					state.Child = child.m_State;
					child.m_State.Waiters.Add(state);
					return;
				}
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
				{
					state.ResumeTime = Time.time + wait.m_Seconds;
					state.ResumeFrame = Time.frameCount + 1;
					return;
				}
				// Any other yielded value, null included, waits until the next frame and resumes
				// after Update. The engine resumes WaitForEndOfFrame and WaitForFixedUpdate at
				// other points of the frame, and this stub does not.
				state.Download = current as WWW;
				state.ResumeTime = float.MinValue;
				state.ResumeFrame = Time.frameCount + 1;
				return;
			}
			Debug.LogError("Coroutine kept resuming without waiting; stopped.");
			Finish(state);
		}

		static void Finish(CoroutineState state)
		{
			state.Finished = true;
			foreach (CoroutineState waiter in state.Waiters)
			{
				if (!waiter.Stopped && !waiter.Finished && OwnerAlive(waiter))
				{
					waiter.Child = null;
					Step(waiter);
				}
			}
			state.Waiters.Clear();
		}

		static bool OwnerAlive(CoroutineState s)
		{
			return !s.Owner.m_Destroyed && s.Owner.gameObject.activeInHierarchy;
		}

		static void ResumeCoroutines()
		{
			foreach (CoroutineState s in s_Coroutines.ToArray())
			{
				if (s.Finished || s.Stopped || s.Child != null)
				{
					continue;
				}
				if (!OwnerAlive(s))
				{
					s.Stopped = true;
					continue;
				}
				bool ready = Time.frameCount >= s.ResumeFrame && Time.time >= s.ResumeTime &&
					(s.Download == null || s.Download.isDone);
				if (ready)
				{
					s.Download = null;
					Step(s);
				}
			}
			s_Coroutines.RemoveAll(s => s.Finished || s.Stopped || (s.Child == null && !OwnerAlive(s)));
		}

		// ---------------------------------------------------------------- player loop

		/// <summary>
		/// One frame of FrameTime seconds: FixedUpdate steps, Start for new behaviours, Update,
		/// coroutines, LateUpdate, OnGUI, then deferred destroys and a requested level load.
		/// </summary>
		public static void RunFrame()
		{
			// Game time moves by exactly FrameTime each frame, whatever wall-clock time has
			// passed, whereas the engine's deltaTime follows the real length of each frame. Timed
			// behaviour is therefore the same from run to run here.
			Time.Advance(FrameTime);
			s_FixedAccumulator += Time.deltaTime;
			while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate", true);
			}
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (!b.m_Started && b.m_Awoken && b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
				{
					b.m_Started = true;
					Send(b, "Start");
				}
			}
			Broadcast("Update", true);
			ResumeCoroutines();
			Broadcast("LateUpdate", true);
			GUI.BeginFrame();
			// OnGUI is sent once per frame here. The engine sends it at least twice per frame, for
			// the layout and repaint events, and again for input events, so code that counts OnGUI
			// calls sees fewer of them here.
			Broadcast("OnGUI", true);
			foreach (Object obj in s_PendingDestroy.ToArray())
			{
				DestroyNow(obj);
			}
			s_PendingDestroy.Clear();
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				LoadLevelNow(level);
			}
		}

		static void Broadcast(string message, bool startedOnly)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if ((!startedOnly || b.m_Started) && b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
				{
					Send(b, message);
				}
			}
		}

		/// <summary>
		/// OnApplicationQuit to every behaviour, then the player preferences are written.
		/// </summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Awoken && !b.m_Destroyed)
				{
					Send(b, "OnApplicationQuit");
				}
			}
			PlayerPrefs.Save();
			QuitRequested = true;
		}
	}
}
