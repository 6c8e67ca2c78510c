// Stand-in for the engine's built-in components and assets (UnityEngine): an orthographic Camera
// with real projection, renderers and materials, textures, meshes, text assets, audio sources,
// particle emitters/systems and box colliders with Physics.Raycast. Audio, particles and
// rendering keep their state only; the start program prints what the screen shows.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		/// <summary>
		/// Always the whole screen here; Unity gives the camera's own pixel rect, which is smaller
		/// when its viewport is.
		/// </summary>
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		/// <summary>
		/// The first enabled camera tagged "MainCamera" on an active object.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in UnityStub.Engine.Objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy)
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Pixels from the bottom left; z is the distance in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			// Projects orthographically for every camera, while Unity uses a perspective
			// projection unless the camera's orthographic flag is set.
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(
				(local.x / (orthographicSize * aspect) + 1f) * 0.5f * pixelWidth,
				(local.y / orthographicSize + 1f) * 0.5f * pixelHeight,
				local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3(
				(position.x / pixelWidth * 2f - 1f) * orthographicSize * aspect,
				(position.y / pixelHeight * 2f - 1f) * orthographicSize,
				position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled = true;

		/// <summary>
		/// The renderer's own copy, made on first use, so a change stays on this renderer.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_Material == null || m_Material.m_Owner != this)
				{
					m_Material = m_Material == null ? new Material() : new Material(m_Material);
					m_Material.m_Owner = this;
				}
				return m_Material;
			}
			set { m_Material = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		internal Renderer m_Owner;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;

		readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

		public Material() { }

		public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; }

		/// <summary>
		/// Vectors set with SetVector are not copied, unlike Unity, which copies all properties of
		/// the source material.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public int width;
		public int height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1f;
		public float volume = 1f;
		public float time;
		bool m_Playing;

		public bool isPlaying { get { return m_Playing; } }

		/// <summary>
		/// isPlaying stays true until Stop or Pause; in Unity a non-looping clip that finishes
		/// clears it.
		/// </summary>
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; time = 0f; }
		public void Pause() { m_Playing = false; }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit;
		public int particleCount;

		public void Emit() { particleCount++; }
		public void Simulate(float deltaTime) { }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate;
		public float startLifetime = 5f;
		public bool isPlaying { get; private set; }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Clear(bool withChildren) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>
		/// Nearest enabled box collider on an active object along the ray, within distance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (GameObject go in UnityStub.Engine.Objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy)
				{
					continue;
				}
				// In the box's local space the ray parameter still measures world distance.
				Vector3 origin = go.transform.InverseTransformPoint(ray.origin) - box.center;
				Vector3 dir = go.transform.InverseTransformPoint(ray.origin + ray.direction) - box.center - origin;
				// Starting at 0 makes a ray whose origin lies inside a box hit it at distance 0,
				// while Unity's Raycast does not report colliders that contain the origin.
				float tMin = 0f;
				float tMax = distance;
				bool inside = true;
				for (int axis = 0; axis < 3 && inside; axis++)
				{
					float half = box.size[axis] * 0.5f;
					if (Math.Abs(dir[axis]) < 1e-6f)
					{
						inside = origin[axis] >= -half && origin[axis] <= half;
						continue;
					}
					float t1 = (-half - origin[axis]) / dir[axis];
					float t2 = (half - origin[axis]) / dir[axis];
					tMin = Math.Max(tMin, Math.Min(t1, t2));
					tMax = Math.Min(tMax, Math.Max(t1, t2));
					inside = tMin <= tMax;
				}
				if (inside && (!hit || tMin < hitInfo.distance))
				{
					hit = true;
					hitInfo.collider = box;
					hitInfo.distance = tMin;
					hitInfo.point = ray.origin + ray.direction * tMin;
				}
			}
			return hit;
		}
	}
}
