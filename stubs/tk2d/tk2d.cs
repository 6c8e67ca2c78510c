// Stand-in for 2D Toolkit's runtime classes: sprites resolve ids by name within their sprite
// collection, and text meshes measure their text with a fixed advance per character times scale.
// Nothing is drawn; the start program prints the texts and buttons on screen.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public enum FlipMode
	{
		None,
		Tk2d
	}

	public string name;
	public Vector2[] uvs = new Vector2[4];
	public FlipMode flipped;
	public Material material = new Material();
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	/// <summary>
	/// The index of the named sprite; an unknown name is reported and gives the first sprite.
	/// </summary>
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i].name == name)
			{
				return i;
			}
		}
		Debug.LogError("tk2dSpriteCollectionData: sprite \"" + name + "\" not found in " + this.name);
		return 0;
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public int GetSpriteIdByName(string name) { return Collection.GetSpriteIdByName(name); }

	public string CurrentSpriteName
	{
		get { return Collection.spriteDefinitions[spriteId].name; }
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	/// <summary>
	/// Width of one character, and height of one line, at scale 1.
	/// </summary>
	public const float CharAdvance = 0.5f;
	public const float LineHeight = 1f;

	public string text = string.Empty;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public TextAnchor anchor = TextAnchor.MiddleCenter;

	/// <summary>
	/// The text as last committed, which is what the mesh shows.
	/// </summary>
	public string CommittedText { get; private set; }

	public void Commit() { CommittedText = text; }

	public Vector2 GetMeshDimensionsForString(string str)
	{
		string[] lines = (str ?? string.Empty).Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = Mathf.Max(longest, line.Length);
		}
		return new Vector2(longest * CharAdvance * scale.x, lines.Length * LineHeight * scale.y);
	}

	/// <summary>
	/// Local bounds of the committed text, placed by the anchor.
	/// </summary>
	public Bounds GetBounds(bool includeTransformScale)
	{
		Vector2 size = GetMeshDimensionsForString(CommittedText ?? text);
		float x = 0f;
		float y = 0f;
		switch (anchor)
		{
			case TextAnchor.UpperLeft: case TextAnchor.MiddleLeft: case TextAnchor.LowerLeft: x = size.x / 2f; break;
			case TextAnchor.UpperRight: case TextAnchor.MiddleRight: case TextAnchor.LowerRight: x = -size.x / 2f; break;
		}
		switch (anchor)
		{
			case TextAnchor.UpperLeft: case TextAnchor.UpperCenter: case TextAnchor.UpperRight: y = -size.y / 2f; break;
			case TextAnchor.LowerLeft: case TextAnchor.LowerCenter: case TextAnchor.LowerRight: y = size.y / 2f; break;
		}
		return new Bounds(new Vector3(x, y, 0f), new Vector3(size.x, size.y, 0f));
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>
	/// Seconds of clip played so far.
	/// </summary>
	public float ClipTime { get; private set; }

	public virtual void LateUpdate() { UpdateAnimation(Time.deltaTime); }

	public void UpdateAnimation(float deltaTime) { ClipTime += deltaTime; }
}
