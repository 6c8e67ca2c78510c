using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Small helpers for building scene objects in code, as the engine's scene loader would from its
/// scene files.
/// </summary>
public static class SceneKit
{
	/// <summary>
	/// The sprite collection every sprite of the scene uses; names are added as sprites ask for
	/// them while the scene is built.
	/// </summary>
	public static tk2dSpriteCollectionData Atlas;

	public static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static int SpriteId(string spriteName)
	{
		List<tk2dSpriteDefinition> defs = new List<tk2dSpriteDefinition>(Atlas.spriteDefinitions);
		int id = defs.FindIndex(d => d.name == spriteName);
		if (id < 0)
		{
			defs.Add(new tk2dSpriteDefinition { name = spriteName });
			Atlas.spriteDefinitions = defs.ToArray();
			id = defs.Count - 1;
		}
		return id;
	}

	/// <summary>
	/// Adds the sprite names to the collection, so the game can look them up.
	/// </summary>
	public static void SpriteNames(params string[] names)
	{
		foreach (string n in names)
		{
			SpriteId(n);
		}
	}

	public static tk2dSprite Sprite(GameObject go, string spriteName)
	{
		tk2dSprite sprite = go.GetComponent<tk2dSprite>() ?? go.AddComponent<tk2dSprite>();
		sprite.Collection = Atlas;
		sprite.spriteId = SpriteId(spriteName);
		return sprite;
	}

	public static tk2dSprite Sprite(string name, Transform parent, float x, float y, float z, string spriteName)
	{
		return Sprite(Obj(name, parent, x, y, z), spriteName);
	}

	public static tk2dTextMesh Text(string name, Transform parent, float x, float y, float z, float scale = 100f, string text = "")
	{
		tk2dTextMesh mesh = Obj(name, parent, x, y, z).AddComponent<tk2dTextMesh>();
		mesh.scale = new Vector3(scale, scale, 1f);
		mesh.text = text;
		mesh.Commit();
		return mesh;
	}

	/// <summary>
	/// A hidden text, shown by the game when it fades it in.
	/// </summary>
	public static tk2dTextMesh HiddenText(string name, Transform parent, float x, float y, float z, float scale = 100f)
	{
		tk2dTextMesh mesh = Text(name, parent, x, y, z, scale);
		mesh.renderer.enabled = false;
		mesh.color = new Color(1f, 1f, 1f, 0f);
		return mesh;
	}

	/// <summary>
	/// A touch area (axis-aligned box of w by h) listed in the touch manager; a button with a
	/// sprite name also shows that sprite.
	/// </summary>
	public static CTouchCollider Touch(GameObject go, CTouchManager manager, float w, float h, bool touchable = true)
	{
		CTouchCollider c = go.AddComponent<CTouchCollider>();
		c.m_Type = ETouchColliderType.AABB;
		c.m_BaseSize = new Vector2(w, h);
		c.m_Touchable = touchable;
		manager.m_Colliders.Add(c);
		return c;
	}

	public static GameObject Button(string name, Transform parent, float x, float y, float z, float w, float h, CTouchManager manager, string spriteName = null, bool touchable = true)
	{
		GameObject go = Obj(name, parent, x, y, z);
		if (spriteName != null)
		{
			Sprite(go, spriteName);
		}
		Touch(go, manager, w, h, touchable);
		return go;
	}

	public static AudioSource Audio(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<AudioSource>();
	}

	public static AnimationCurve Curve(float from, float to)
	{
		return AnimationCurve.Linear(0f, from, 1f, to);
	}

	/// <summary>
	/// A sprite animation over the named frames.
	/// </summary>
	public static CSpriteAnim SpriteAnim(GameObject go, params string[] frames)
	{
		Sprite(go, frames[0]);
		SpriteNames(frames);
		CSpriteAnim anim = go.AddComponent<CSpriteAnim>();
		anim.m_Frames = new List<Material>();
		anim.m_SpriteFrames = new List<string>(frames);
		anim.m_TimeBetweenFrames = 0.1f;
		return anim;
	}

	/// <summary>
	/// A layer of texts, sprites and renderers that fade together.
	/// </summary>
	public static CLayer Layer(GameObject go, tk2dTextMesh[] texts, tk2dSprite[] sprites, Renderer[] renderers)
	{
		CLayer layer = go.AddComponent<CLayer>();
		layer.m_Texts = texts ?? new tk2dTextMesh[0];
		layer.m_Sprites = sprites ?? new tk2dSprite[0];
		layer.m_Renderers = renderers ?? new Renderer[0];
		return layer;
	}

	/// <summary>
	/// Public fields that the code only needs non-null: each null object field gets a child
	/// object of its own (named after the field) with the component it asks for, hidden until the
	/// code shows it; arrays and lists start empty, curves run from 0 to 1 and materials are plain. Fields of the game's own
	/// component types are wired by the scene and left alone.
	/// </summary>
	public static void Fill(Component component)
	{
		for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.GetValue(component) != null)
				{
					continue;
				}
				object value = Default(f, component.transform);
				if (value != null)
				{
					f.SetValue(component, value);
				}
			}
		}
	}

	static object Default(FieldInfo f, Transform owner)
	{
		Type type = f.FieldType;
		string name = f.Name.StartsWith("m_") ? f.Name.Substring(2) : f.Name;
		if (type == typeof(GameObject))
		{
			GameObject go = Obj(name, owner);
			go.AddComponent<MeshRenderer>().enabled = false;
			return go;
		}
		if (type == typeof(Transform))
		{
			return Obj(name, owner).transform;
		}
		if (type == typeof(tk2dSprite))
		{
			tk2dSprite sprite = Sprite(Obj(name, owner), name);
			sprite.renderer.enabled = false;
			return sprite;
		}
		if (type == typeof(Renderer))
		{
			MeshRenderer renderer = Obj(name, owner).AddComponent<MeshRenderer>();
			renderer.enabled = false;
			return renderer;
		}
		if (type == typeof(tk2dTextMesh) || type == typeof(AudioSource) || type == typeof(ParticleSystem) ||
			type == typeof(ParticleEmitter) || type == typeof(CTouchCollider))
		{
			return Obj(name, owner).AddComponent(type);
		}
		if (type == typeof(Material))
		{
			return new Material { name = name };
		}
		if (type == typeof(AnimationCurve))
		{
			return Curve(0f, 1f);
		}
		if (type == typeof(string))
		{
			return string.Empty;
		}
		if (type.IsArray)
		{
			return Array.CreateInstance(type.GetElementType(), 0);
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			return Activator.CreateInstance(type);
		}
		return null;
	}
}
