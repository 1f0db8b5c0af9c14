/*
 * Collects what one action did to one target. The constructor sets only the target. Every other
 * field starts at its default, so OutcomeMode is Success and DisplayMode is NoDisplay until set,
 * and the three status lists start empty rather than null.
 */
using System.Collections.Generic;

/// <summary>What one action did to one target: number, outcome, element and status effects.</summary>
public class HitResult {
	public enum eOutcomeModes { Success, FailBySource, FailByTarget }
	public enum eNumberDisplayModes { NoDisplay, Damage, Heal }

	public Character resultCharacter;
	public int damageReceived;
	public bool Killed;
	public eOutcomeModes OutcomeMode;
	public eNumberDisplayModes DisplayMode;
	public List<eStatusEffects> statusIsInflicted = new List<eStatusEffects>();
	public List<eStatusEffects> statusIsImmuned = new List<eStatusEffects>();
	public List<eStatusEffects> statusEffectList = new List<eStatusEffects>();
	public string message = "";
	public eElements sourceElement;
	public eElementRelations elementRelations;
	public EffectDefinition effectType;
	/// <summary>
	/// Nullable, so it stays null until set.
	/// </summary>
	public eElements? doubleAttackElement;
	public eStatusEffects Cause;

	public HitResult(Character target) {
		resultCharacter = target;
	}
}
