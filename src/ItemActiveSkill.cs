/// <summary>A skill: after a use it rests its cooldown (SkillTable) of rounds, counted while its hero lives.</summary>
public class ItemActiveSkill : ItemActiveWeapon {
	public int Cooldown;

	public override bool IsUsable() { return Cooldown == 0; }
	public override void Use() { Cooldown = SkillTable.GetCooldown(GetItemActiveClass()); }

	public void Tick(CharacterHero hero) {
		if (Cooldown > 0 && hero.IsAlive()) Cooldown--;
	}
}
