using UnityEngine;

/// <summary>A bar filled from the left (its fill slides out from behind a mask) with the percentage beside it.</summary>
public class GaugeBar : MonoBehaviour
{
	public tk2dSprite v_Fill;
	public tk2dTextMesh v_Text;
	public float v_Width = 100f;
	public float Value;

	public void SetValue(float v)
	{
		Value = Mathf.Clamp01(v);
		Vector3 p = v_Fill.transform.localPosition;
		v_Fill.transform.localPosition = new Vector3((Value - 1f) * v_Width, p.y, p.z);
		v_Text.SetText(MathUtil.RoundToInt(Value * 100f) + "%");
	}
}
