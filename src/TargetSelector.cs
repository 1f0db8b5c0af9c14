using System;
using System.Collections.Generic;
using Extensions;

/// <summary>
/// The enemies' turns: the living enemies act in turn, each with a random usable skill (any skill when none is
/// usable). Ranges are seen from the enemy: "party" is the enemies, "enemy party" the heroes. A RELATIVE pick
/// takes the taunting hero, or the most hurt ally.
/// </summary>
public class TargetSelector {
	int m_Next;

	public static bool Hostile(TargetRange r) { return r <= TargetRange.TARGETOTHERPARTYRANDOM || r >= TargetRange.ENTIREENEMYPARTY; }

	public void WriteState(BattleWriter w, List<CharacterEnemy> living) { w.Write(living.Count > 0 ? m_Next % living.Count : 0); }
	public void ReadState(DataReader r, List<CharacterEnemy> living) { m_Next = r.ReadInt(); }

	public void SelectAction(List<CharacterHero> heroes, List<CharacterEnemy> enemies, ref CharacterEnemy enemy, ref AttackResolver resolver, ref List<Character> targets) {
		m_Next %= enemies.Count;
		enemy = enemies[m_Next++];
		List<EnemyProfile> skills = enemy.GetData().Skills;
		foreach (EnemyProfile p in skills) if (p.wait > 0) p.wait--;
		EnemyProfile skill = skills.FindAll(p => p.IsUsable()).PickRandom() ?? skills.PickRandom();
		resolver = skill.GetResolver();

		List<Character> own = enemies.ConvertAll(e => (Character)e);
		List<Character> foes = heroes.ConvertAll(h => (Character)h);
		targets = new List<Character>();
		switch (skill.Range) {
		case TargetRange.ENTIREPARTY: targets.AddRange(own); break;
		case TargetRange.ENTIREENEMYPARTY: targets.AddRange(foes); break;
		case TargetRange.BODYSWAP: targets.AddRange(foes.GetRange(0, Math.Min(2, foes.Count))); break;
		case TargetRange.SINGLEBUFF: targets.Add(enemy); break;
		case TargetRange.TARGETSAMEPARTYRELATIVE:
			own.Sort((a, b) => (a.GetHealth() * b.GetMaxHealth()).CompareTo(b.GetHealth() * a.GetMaxHealth()));
			targets.Add(own[0]);
			break;
		case TargetRange.TARGETSAMEPARTY:
		case TargetRange.TARGETSAMEPARTYRANDOMRELATIVE: targets.Add(own.PickRandom()); break;
		case TargetRange.TARGETOTHERPARTYRELATIVE: targets.Add(heroes.Find(h => h.Taunting) ?? foes.PickRandom()); break;
		default: targets.Add(foes.PickRandom()); break;
		}
	}
}
