/*
 * Plays a hit effect at a character's middle and shows a text above it, with its clock advanced
 * only when the owner calls UpdateHits. ShowHit picks the text and restarts the clock; after a
 * short delay the text appears, rises, then clears.
 */
using UnityEngine;
using Extensions;

/// <summary>Shows a hit on its character: the impact burst, then the number rising above it. Ticked by its screen through UpdateHits.</summary>
public class BehaviorDamage : MonoBehaviour {
	private const float c_NumberDelay = 0.25f;
	private const float c_Duration = 1.2f;
	private const float c_Height = 40f;
	private const float c_Rise = 12f;

	public tk2dTextMesh v_Number;
	public bool NeedsRefresh;

	private Character m_Character;
	private string m_Text = "";
	private float m_Start;
	private bool m_Busy;
	private bool m_Shown;

	public void Initialize(Character character) {
		m_Character = character;
		m_Busy = false;
		NeedsRefresh = false;
		ShowNumber(false);
	}

	/// <summary>Display only: the hit was applied to the character before this call.</summary>
	public void ShowHit(HitResult hit, PixelEffect effect) {
		Vector3 p = m_Character.GetPosition();
		effect.Play(hit.effectType ?? new EffectDefinition(), p.x, p.y + c_Height / 2f, 0f);
		// A failed action shows the failure text whatever the mode; a heal carries a negative
		// damageReceived, so -15 shows as +15.
		if (hit.OutcomeMode != HitResult.eOutcomeModes.Success)
			m_Text = this.Translate(ET.ActionFailed);
		else if (hit.DisplayMode == HitResult.eNumberDisplayModes.Damage)
			m_Text = hit.damageReceived.ToString();
		else if (hit.DisplayMode == HitResult.eNumberDisplayModes.Heal)
			m_Text = "+" + (-hit.damageReceived);
		else
			m_Text = "";
		m_Start = Time.time;
		m_Busy = true;
		m_Shown = false;
		ShowNumber(false);
	}

	public void UpdateHits() {
		if (!m_Busy) return;
		float t = Time.time - m_Start;
		if (t >= c_Duration) {
			m_Busy = false;
			ShowNumber(false);
			return;
		}
		if (t < c_NumberDelay) return;
		if (!m_Shown) {
			m_Shown = true;
			NeedsRefresh = true;
			ShowNumber(true);
		}
		// After the delay the number climbs from c_Height to c_Height plus c_Rise: at t = 0.725 it
		// sits at 40 + 12 × 0.475 / 0.95 = 46.
		if (v_Number) v_Number.Move(0f, c_Height + c_Rise * (t - c_NumberDelay) / (c_Duration - c_NumberDelay));
	}

	public bool IsBusy() {
		return m_Busy;
	}

	private void ShowNumber(bool on) {
		if (!v_Number) return;
		v_Number.SetText(on ? m_Text : "");
	}
}
