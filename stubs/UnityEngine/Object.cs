// Stand-in for the engine's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the engine's null, activation and hierarchy rules. The player
// loop that drives them is UnityStub.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStub;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = string.Empty;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// A destroyed object compares equal to null, as in the engine.
		/// </summary>
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		/// <summary>
		/// The object's root survives level loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			Engine.DontDestroyOnLoad(go.transform.parent == null ? go : go.transform.root.gameObject);
		}

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		readonly Transform m_Transform;
		/// <summary>
		/// Any string can be assigned to this field in this stub, while Unity throws when code sets
		/// a tag that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_IsAsset || m_Destroyed)
				{
					return false;
				}
				Transform parent = m_Transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// The engine's older flag: reads as activeInHierarchy, writes as SetActive.
		/// </summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value) { Engine.SetActive(this, value, false); }
		public void SetActiveRecursively(bool state) { Engine.SetActive(this, state, true); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T)
				{
					list.Add((T)c);
				}
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null)
				{
					AddComponent(req.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// <summary>
		/// Active objects only. A name with '/' is matched against the end of the object's path; a
		/// leading '/' anchors it at a root.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Find(name); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }

		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return m_GameObject.particleEmitter; } }

		/// <summary>
		/// A copy for Instantiate; references into the copied hierarchy are remapped afterwards.
		/// </summary>
		internal virtual Component CloneComponent() { return (Component)ShallowCopy(); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					Engine.EnabledChanged(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.InvokeCoroutineMethod(this, methodName, value);
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		/// <summary>
		/// A fresh instance with the engine-serialized fields copied: public ones and
		/// [SerializeField] ones. Other fields keep their initial values.
		/// </summary>
		internal override Component CloneComponent()
		{
			MonoBehaviour copy = (MonoBehaviour)Activator.CreateInstance(GetType());
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
					System.Reflection.BindingFlags.DeclaredOnly))
				{
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					// Each copied field here is one assignment, so arrays, lists and plain
					// serializable class instances end up shared between the original and the
					// copy; Unity's Instantiate copies them by value. This stub also copies public
					// fields marked [NonSerialized], which Unity leaves at their initial values.
					if (serialized && !f.IsInitOnly && !f.FieldType.IsInterface && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(copy, f.GetValue(this));
					}
				}
			}
			copy.m_Enabled = m_Enabled;
			return copy;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		/// <summary>
		/// Reparenting keeps the world position, rotation and scale.
		/// </summary>
		public Transform parent
		{
			get { return m_Parent; }
			set { Engine.SetParent(this, value); }
		}

		internal void SetParentRaw(Transform newParent)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = newParent;
			if (newParent != null)
			{
				newParent.m_Children.Add(this);
			}
			position = pos;
			rotation = rot;
			m_LocalScale = newParent == null ? scale : Divide(scale, newParent.lossyScale);
		}

		static float SafeDivide(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(SafeDivide(a.x, b.x), SafeDivide(a.y, b.y), SafeDivide(a.z, b.z)); }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p) { return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public int childCount { get { return m_Children.Count; } }
		public int GetChildCount() { return m_Children.Count; }
		public Transform GetChild(int index) { return m_Children[index]; }

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.name == part && !child.m_Destroyed)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 axis, float angle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

		internal override Component CloneComponent()
		{
			Transform t = new Transform();
			t.m_LocalPosition = m_LocalPosition;
			t.m_LocalRotation = m_LocalRotation;
			t.m_LocalScale = m_LocalScale;
			return t;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal Engine.CoroutineState m_State;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
