using UnityEngine;

/// <summary>A band of clouds that drifts left across the sky and wraps around every v_Width units.</summary>
public class CloudLayer : MonoBehaviour
{
	public float v_Speed = 4f;
	public float v_Width = 320f;

	/// <summary>Puts the band at height y; a non-empty sprite name changes its picture.</summary>
	public void Set(int y, string sprite)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
		if (sprite != string.Empty)
			GetComponent<tk2dSprite>().SetSprite(sprite);
	}

	private void Update()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3((p.x - v_Speed * Time.deltaTime) % v_Width, p.y, p.z);
	}
}
