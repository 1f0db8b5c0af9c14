// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

/// <summary>A sprite showing one named frame of its collection.</summary>
public class tk2dSprite : MonoBehaviour {
	static System.Random s_Random = new System.Random();

	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public string CurrentSprite { get; private set; }

	public void SetSprite(string name) {
		CurrentSprite = name;
		int id = Collection == null ? -1 : System.Array.FindIndex(Collection.spriteDefinitions, d => d.name == name);
		if (id >= 0)
			spriteId = id;
	}

	public void SetRandomFrame(string prefix) {
		tk2dSpriteDefinition[] frames = Collection == null ? new tk2dSpriteDefinition[0] : System.Array.FindAll(Collection.spriteDefinitions, d => d.name != null && d.name.StartsWith(prefix));
		SetSprite(frames.Length > 0 ? frames[s_Random.Next(frames.Length)].name : prefix + s_Random.Next(3));
	}

	public void SetAlpha(float a) => color.a = a;
}
