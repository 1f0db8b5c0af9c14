using UnityEngine;
using Extensions;

/// <summary>A bar filled from the left (its fill slides out from behind a mask) with the percentage beside it.</summary>
public class GaugeBar : MonoBehaviour {
	public tk2dSprite v_Fill;
	public tk2dTextMesh v_Text;
	public float v_Width = 100f;
	public float Value;

	public void SetValue(float v) {
		Value = Mathf.Clamp01(v);
		v_Fill.SetX((Value - 1f) * v_Width);
		v_Text.SetText(MathUtil.RoundToInt(Value * 100f) + "%");
	}
}
