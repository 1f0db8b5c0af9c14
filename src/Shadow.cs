using UnityEngine;

/// <summary>The shadow under a sprite: a copy of the shadow prefab kept as the sprite's child named inst_name.</summary>
public class Shadow : MonoBehaviour {
	public const string inst_name = "Shadow";

	/// <summary>Spawns the prefab under the sprite, at its foot (the sprite's origin) and just behind it.</summary>
	public static Shadow CreateForSprite(GameObject prefab, Component sprite) {
		GameObject g = PrefabManager.SpawnPrefab(prefab);
		g.name = inst_name;
		g.transform.parent = sprite.transform;
		g.transform.localPosition = new Vector3(0f, 0f, 0.1f);
		Shadow s = g.GetComponent<Shadow>();
		return s ? s : g.AddComponent<Shadow>();
	}
}
