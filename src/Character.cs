/*
 * Base of battle fighters: health sits behind the virtual HP property so a subclass can store it
 * elsewhere, and each status effect has a turn count. Damage and healing clamp health,
 * ApplyTurnEnd charges and counts down effects, and WriteState and ReadState carry health and
 * every status count in a fixed order that subclasses extend.
 */
using System;
using UnityEngine;

/// <summary>A fighter: health, status effects with their remaining turns (-1 = until removed), and its saved state.</summary>
public abstract class Character : MonoBehaviour {
	public enum CharacterType { PLAYER, ENEMY }
	public enum eAnimationFrames { Idle1, Idle2, Walking, Alarm, Pray, Melee, Ranged, Magic, Dead }

	/// <summary>The statuses that hurt at the end of a turn; Action asks them in this order for the cause of a death.</summary>
	public static readonly eStatusEffects[] DamageOverTime = { eStatusEffects.Poisoned, eStatusEffects.Bleeding, eStatusEffects.Burning, eStatusEffects.Infested };

	public Material m_Material_OriginalRenderer;
	protected int m_MaxHealth;
	/// <summary>
	/// Indexed by eStatusEffects: 0 means absent, a positive value is the turns left, and -1 lasts
	/// until cleared.
	/// </summary>
	protected int[] m_Status = new int[(int)eStatusEffects.COUNT];
	int m_Health;

	protected virtual int HP { get { return m_Health; } set { m_Health = value; } }

	public BehaviorMove MoveBehavior { get { return GetComponent<BehaviorMove>(); } }
	public BehaviorAnimation AnimationBehavior { get { return GetComponent<BehaviorAnimation>(); } }
	public BehaviorDamage DamageBehavior { get { return GetComponent<BehaviorDamage>(); } }

	public abstract CharacterType GetCharacterType();
	public abstract string GetCharacterName();
	public abstract int GetDefense();
	public abstract int GetResistance();

	public bool IsHero() { return GetCharacterType() == CharacterType.PLAYER; }
	public bool IsEnemy() { return GetCharacterType() == CharacterType.ENEMY; }
	public virtual bool IsBoss() { return false; }
	public bool IsAlive() { return HP > 0; }
	public bool CanAct() { return IsAlive(); }
	public bool IsAcceptAttack() { return !HasStatus(eStatusEffects.Concealed); }
	public int GetHealth() { return HP; }
	public int GetMaxHealth() { return m_MaxHealth; }

	public bool HasStatus(eStatusEffects e) { return m_Status[(int)e] != 0; }
	public void RemoveStatus(eStatusEffects e) { m_Status[(int)e] = 0; }
	public void AddStatusEffect(eStatusEffects e) {
		int ticks = StatusEffectLookup.GetInfo(e).Ticks;
		// An effect with no positive tick count is stored as -1, so HasStatus sees it and
		// ApplyTurnEnd never counts it down.
		m_Status[(int)e] = ticks > 0 ? ticks : -1;
	}
	public virtual float GetStatusImmunity(eStatusEffects e) { return 0f; }
	/// <summary>
	/// Immunity scales the chance: chance 0.6 against immunity 0.5 gives 0.3, and immunity of 1 or
	/// more brings it to zero or below.
	/// </summary>
	public bool IsInflicted(StatusEffectInstance s) { return RandomSource.Chance(s.chance * (1f - GetStatusImmunity(s.effectType))); }

	float StatusFactor(eStatusEffects e, float f) { return HasStatus(e) ? f : 0f; }
	/// <summary>
	/// Adds the shares of the active statuses: Blessed with Frenzied gives 0.75, while Blessed with
	/// Cursed cancel to 0.
	/// </summary>
	public float GetDamageBonusFactor() {
		return StatusFactor(eStatusEffects.Blessed, 0.25f) + StatusFactor(eStatusEffects.Frenzied, 0.5f) + StatusFactor(eStatusEffects.Witty, 0.25f)
			- StatusFactor(eStatusEffects.Cursed, 0.25f) - StatusFactor(eStatusEffects.Dull, 0.25f);
	}
	public float GetItemWeaknessFactor() {
		return StatusFactor(eStatusEffects.Soft, 0.5f) + StatusFactor(eStatusEffects.Sick, 0.25f) + StatusFactor(eStatusEffects.Frenzied, 0.25f)
			- StatusFactor(eStatusEffects.Hard, 0.5f) - StatusFactor(eStatusEffects.Barreled, 0.5f);
	}

	public void TakeDamage(int n) { HP = MathUtil.ClampNonNegative(HP - n); }
	public void RecoveryValueChange(int n) { HP = Math.Min(m_MaxHealth, HP + n); }

	/// <summary>Each damage-over-time effect costs a tenth of the maximum health; every timed effect loses a turn.</summary>
	public void ApplyTurnEnd() {
		// Starts at index 1, so entry 0 is never charged or counted down. Each active
		// damage-over-time effect costs a tenth of maximum health, at least 1 (25 costs 2, 5 costs
		// 1), and hurts on its last turn before reaching 0.
		for (int i = 1; i < m_Status.Length; i++) {
			if (m_Status[i] == 0) continue;
			if (IsAlive() && Array.IndexOf(DamageOverTime, (eStatusEffects)i) >= 0)
				TakeDamage(Math.Max(1, m_MaxHealth / 10));
			if (m_Status[i] > 0) m_Status[i]--;
		}
	}

	/// <summary>
	/// ReadState reads these values in this same order, so both sides and the number of status
	/// effects must stay in step for saved text to read back.
	/// </summary>
	public virtual void WriteState(BattleWriter w) {
		w.Write(HP);
		foreach (int s in m_Status) w.Write(s);
	}

	public virtual void ReadState(DataReader r) {
		HP = r.ReadInt();
		for (int i = 0; i < m_Status.Length; i++) m_Status[i] = r.ReadInt();
	}

	public void SetColor(Color c) { GetComponent<Animation2D>().SetColor(c); }
}
