using System.Collections.Generic;

/// <summary>One skill of an enemy. After a use it rests `cooldown` of the enemy's own turns.</summary>
public class EnemyProfile {
	public EffectDefinition effectType = new EffectDefinition();
	public List<StatusEffectInstance> statusEffectList = new List<StatusEffectInstance>();
	public int power;
	public eDamageTypes damageType;
	public eElements currentElement;
	public TargetRange Range;
	public int cooldown, wait;
	public string characterName;

	public bool IsDefaultAttack() { return TargetSelector.Hostile(Range); }
	public string GetCharacterName() { return characterName; }
	public bool IsUsable() { return wait == 0; }
	public AttackResolver GetResolver() { return new WeaponController(this); }
	public void Use() { wait = cooldown + 1; }
}
