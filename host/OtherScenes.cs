using UnityEngine;
using static SceneKit;

/// <summary>
/// The "Start" scene (CStart loads the game scene) and the "Menu" level select (CMenuLogic with
/// box colliders that the physics raycast hits).
/// </summary>
public static class OtherScenes
{
	public static void BuildStart()
	{
		Add<CStart>(new GameObject("Start"));
	}

	public static void BuildMenu()
	{
		GameObject cameraGO = Obj("Menu Camera", null, 0f, 0f, -10f);
		cameraGO.tag = "MainCamera";
		Add<Camera>(cameraGO).orthographicSize = 10f;
		Add<CMenuLogic>(cameraGO);

		Item("item_obstacles", -3f, 8f, true).GetComponent<BoxCollider>().enabled = false;
		string[] packs = { "item_lvl1", "item_lvl2", "item_lvl3", "item_lvl4", "item_lvl5", "item_suddendeath", "item_stats" };
		for (int i = 0; i < packs.Length; i++)
		{
			Item(packs[i], -3f, 6f - i * 2f, true);
		}
		for (int i = 0; i < 10; i++)
		{
			Item("item_start" + (i + 1), i < 5 ? -3f : 3f, 6f - (i % 5) * 2f, false);
		}
		Item("item_start_back", 0f, -6f, false);
		Item("item_stats_back", 0f, -8f, false);
	}

	/// <summary>
	/// A menu item: a quad and a trigger box of 4 by 1.5; hidden ones are off until the menu
	/// shows them.
	/// </summary>
	static GameObject Item(string name, float x, float y, bool shown)
	{
		GameObject go = Obj(name, null, x, y, 0f);
		go.AddComponent<MeshRenderer>().enabled = shown;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(4f, 1.5f, 1f);
		box.isTrigger = true;
		box.enabled = shown;
		return go;
	}
}
