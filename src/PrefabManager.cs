using UnityEngine;

/// <summary>The prefabs a scene spawns from, and the spawning itself.</summary>
public class PrefabManager : MonoBehaviour {
	public static PrefabManager inst;

	public Texture2D v_Cursor;
	public GameObject v_Prefab_Shadow;
	public GameObject v_Prefab_Achievement;
	public GameObject v_Prefab_Effect;

	/// <summary>A live copy of a prefab or of a scene object.</summary>
	public static GameObject SpawnPrefab(GameObject original) {
		GameObject g = Instantiate(original);
		g.SetActive(true);
		return g;
	}
}
