using System.Collections.Generic;

/// <summary>Resolves the action of a hero's item or an enemy's skill and marks that source as used.</summary>
public class WeaponController : AttackResolver {
	public WeaponController(ItemActive item) {
		HeroItem = item;
	}

	public WeaponController(EnemyProfile skill) {
		Enemy = skill;
	}

	public override void OnTargetsSelected(List<Character> targetCharacterList) {
		if (HeroItem != null) HeroItem.Use();
		else Enemy.Use();
	}
}
