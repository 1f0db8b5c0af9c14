/*
 * Resolves attacks straight through item and enemy resolvers, with no scene, and checks damage,
 * healing, status immunity and the kill and status tallies that RecordBattleResult keeps. Hero
 * binds a new CharacterHero to a run hero by index, so it must run after World.NewRun.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CombatTests {
	static CharacterHero Hero(int i) {
		CharacterHero h = new GameObject("Hero_" + i).AddComponent<CharacterHero>();
		h.Bind(ElementCalculator.PlayerInventory.Heroes[i]);
		return h;
	}

	[Fact]
	public void AWeaponBeatsAWeakerElementAHealMendsAnImmuneHeroSaysSoAndTheKillIsTallied() {
		World.Start();
		SaveData run = World.NewRun();
		run.ActiveBattle = ElementCalculator.CreateEncounter(Characters.NpcKind.Bandit);
		run.TurnHistory.Add(0);
		// Hero 0's first active gets level 1 and the Leviathan element; the test expects its first
		// hit on the minion to be Strong.
		run.Heroes[0].EquippedActives[0].SetLevel(1, true, eElements.Leviathan);
		// The SharkHead passive goes into the equipment slot of its own passive type, found with
		// GetPassiveType.
		run.Heroes[1].EquippedPassives[(int)PassiveCatalog.GetPassiveType(PassiveCatalog.eItemPassiveClasses.Head_Unique_SharkHead)] = ItemGenerator.CreateOwnedPassive(PassiveCatalog.eItemPassiveClasses.Head_Unique_SharkHead);
		run.Items.Add(new ItemPotion(ItemPotion.PotionKind.Small, 1));
		CharacterHero hero = Hero(0), immune = Hero(1);
		CharacterEnemy enemy = ElementCalculator.CreateEnemy(SpawnID.Minion);
		ItemActive sword = hero.GetItem(0);
		// Expected first-hit damage is 1.5 × (attack − defense) passed through CastToInt; for
		// example, attack 20 and defense 6 give 1.5 × 14 = 21.
		int expected = MathUtil.CastToInt(1.5f * (sword.GetAttackPower(hero) - enemy.GetDefense()));

		immune.AddStatusEffect(eStatusEffects.Poisoned);
		// The hero takes 100 damage and is then healed. A heal reports a negative damageReceived,
		// and health ends at max − 100 − damageReceived, capped at max.
		immune.TakeDamage(100);
		HitResult heal = hero.GetItem(1).GetResolver().ResolveAttack(hero, new List<Character> { immune }).resultCharacterList[0];
		Assert.True(heal.damageReceived < 0);
		Assert.Equal(Math.Min(immune.GetMaxHealth(), immune.GetMaxHealth() - 100 - heal.damageReceived), immune.GetHealth());
		// The heal leaves the poison in place and reports no inflicted status.
		Assert.True(immune.HasStatus(eStatusEffects.Poisoned));
		Assert.Empty(heal.statusIsInflicted);

		EnemyProfile skill = enemy.GetSkill(0);
		// The listed effect, raised to chance 1, lands (Burning is asserted). Bleeding, added at
		// chance 1, is refused, and the message reads name, immune text, status, then |duration|!.
		skill.statusEffectList[0].chance = 1f;
		skill.statusEffectList.Add(new StatusEffectInstance(eStatusEffects.Bleeding, 1f));
		ActionResult struck = skill.GetResolver().ResolveAttack(enemy, new List<Character> { immune });
		HitResult hit = struck.resultCharacterList[0];
		Assert.True(immune.HasStatus(eStatusEffects.Burning));
		Assert.Equal(immune.GetCharacterName() + " " + ScreenBase.GetText(ET.MessageBattleStatusImmune) + " " + StatusEffectLookup.StatusEffectToString(eStatusEffects.Bleeding)
			+ "|" + StatusEffectFormatter.DurationToString(eStatusEffects.Bleeding) + "|!", hit.message);
		Assert.False(immune.HasStatus(eStatusEffects.Bleeding));

		List<ActionResult> results = new List<ActionResult>();
		// A do-while, so the sword attacks at least once and keeps attacking until the minion
		// dies; the last result carries Killed.
		do results.Add(sword.GetResolver().ResolveAttack(hero, new List<Character> { enemy }));
		while (enemy.IsAlive());
		HitResult first = results[0].resultCharacterList[0];
		Assert.Equal(eElementRelations.Strong, first.elementRelations);
		Assert.Equal(expected, first.damageReceived);
		Assert.True(results[results.Count - 1].resultCharacterList[0].Killed);

		// The enemy's earlier strike is recorded along with the hero's attacks, and its Burning
		// shows up as one count in EnemyStatusTallies.
		results.Add(struck);
		run.RecordBattleResult(results);
		Assert.Equal(1, run.Heroes[0].Kills);
		Assert.Equal(1, run.EnemyStatusTallies.Counts[(int)eStatusEffects.Burning]);
		Assert.True(AchievementsTests.Met("Hunter"));
	}
}
