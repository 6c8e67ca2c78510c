/*
 * Makes a plain mesh show one sprite from a tk2d atlas, once, in Awake. With ReplaceMaterial set,
 * the mesh UVs are squeezed into the sprite's rectangle and that material is assigned. Otherwise
 * the object's own material gets the atlas texture, offset and scale.
 */
using UnityEngine;

public class CAtlasMaterialSetup : MonoBehaviour 
{
	public tk2dSpriteCollectionData Data;
	
	public string SpriteName;
	
	public Material ReplaceMaterial;
	
	private void Awake()
	{
		int spriteID = Data.GetSpriteIdByName(SpriteName);
		tk2dSpriteDefinition sprite = Data.spriteDefinitions[spriteID];
		
		// atlas fix

		if(SpriteName != sprite.name)
		{
			Debug.LogError("CAtlasMaterialSetup sprite name error: " + SpriteName);
		}
		
		if(ReplaceMaterial != null)
		{
			// uvs[0] and uvs[3] are used as opposite corners, and Tk2d-flipped sprites swap u and
			// v. Example: origin (0.5, 0) and range (0.25, 0.5) map uv (1, 1) to (0.75, 0.5).
			Vector2 uvFix = sprite.uvs[0];
			Vector2 uvRange = sprite.uvs[3] - sprite.uvs[0];

			MeshFilter filter = GetComponent<MeshFilter>();
			Mesh mesh = filter.mesh;
			
			Vector2[] uvs = mesh.uv;
			for(int i = 0; i < uvs.Length; ++i)
			{
				Vector2 uv = uvs[i];
				uvs[i] = (sprite.flipped == tk2dSpriteDefinition.FlipMode.Tk2d) ? new Vector2(uvFix.x + uv.y * uvRange.x, uvFix.y + uv.x * uvRange.y) : new Vector2(uvFix.x + uv.x * uvRange.x, uvFix.y + uv.y * uvRange.y);
			}
			mesh.uv = uvs;
			
			filter.renderer.material = ReplaceMaterial;
		}
		else
		{
			renderer.material.mainTexture = sprite.material.mainTexture;
			renderer.material.mainTextureOffset = sprite.uvs[0];
			renderer.material.mainTextureScale = sprite.uvs[3] - sprite.uvs[0];

			if(sprite.flipped == tk2dSpriteDefinition.FlipMode.Tk2d)
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter.mesh;

				Vector2[] uvs = mesh.uv;
				for(int i = 0; i < uvs.Length; ++i)
				{
					Vector2 uv = uvs[i];
					uvs[i] = new Vector2(uv.y, uv.x);
				}
				mesh.uv = uvs;
			}
		}
	}
}
