using System.Collections.Generic;

/// <summary>
/// A hero's active item in battle, built from its inventory record: a weapon, spell, prayer, skill or one of the
/// bag's potions. Prayers bless the whole party, potions heal one hero, the rest strike one enemy.
/// </summary>
public abstract class ItemActive {
	public enum eItemActiveGraphicalLevels { Weak, Medium, Strong }

	// Per element (Neutral, Phoenix, Griffon, Wyrm, Leviathan): impact, its sound, and the status effect it may inflict.
	static readonly EffectCatalog.eEffectTypesImpact[] s_Impacts = { EffectCatalog.eEffectTypesImpact.Cut, EffectCatalog.eEffectTypesImpact.PhoenixAttack,
		EffectCatalog.eEffectTypesImpact.GriffonAttack, EffectCatalog.eEffectTypesImpact.WyrmAttack, EffectCatalog.eEffectTypesImpact.LeviathanAttack };
	static readonly EffectCatalog.eEffectSounds[] s_Sounds = { EffectCatalog.eEffectSounds.Cut, EffectCatalog.eEffectSounds.PhoenixAttack,
		EffectCatalog.eEffectSounds.GriffonAttack, EffectCatalog.eEffectSounds.WyrmAttack, EffectCatalog.eEffectSounds.LeviathanAttack };
	public static readonly eStatusEffects[] s_Statuses = { eStatusEffects.None, eStatusEffects.Burning, eStatusEffects.Stunned, eStatusEffects.Poisoned, eStatusEffects.Soft };
	// Per eItemActiveTypes: the attribute that adds to the power.
	static readonly eHeroAttributes[] s_Attributes = { eHeroAttributes.STR, eHeroAttributes.INT, eHeroAttributes.FAI, eHeroAttributes.DEX, eHeroAttributes.DEX };

	protected static ItemActive d180483fe3db741b99456cc9acb508b7b;
	public ItemActive cf608558062474808ae9e16621e35115e;
	public StatusEffectInstance ea2ba123de63c467395b3c81a6740b362;
	protected AttackResolver c3afc63220e6e452e91a8800d2ad480ce;

	ActiveItem m_Item;
	ItemPotion m_Potion;
	List<StatusEffectInstance> m_ValidStatus = new List<StatusEffectInstance>();

	public static ItemActive Create(InventoryItem record) {
		ItemActive a = record.Active != null && ActiveItemCatalog.GetActiveType(record.Active.ItemClass) == eItemActiveTypes.Skill ? new ItemActiveSkill() : new ItemActiveWeapon();
		a.m_Item = record.Active;
		a.m_Potion = record.Potion;
		a.ea2ba123de63c467395b3c81a6740b362 = new StatusEffectInstance(s_Statuses[(int)a.GetCurrentElement()], GameBalance.GetStatusApplyChance());
		a.cf608558062474808ae9e16621e35115e = a;
		d180483fe3db741b99456cc9acb508b7b = a;
		a.Initialize();
		return a;
	}

	protected abstract void Initialize();
	public abstract List<StatusEffectInstance> GetWeapons();

	protected bool a3a9b4ea146c04b95bca7cacc3ece6b28() { return !IsDefaultAttack(); }

	public AttackResolver GetResolver() { return c3afc63220e6e452e91a8800d2ad480ce; }
	public bool IsPotion() { return m_Potion != null; }
	public ActiveItemCatalog.eItemActiveClasses GetItemActiveClass() { return IsPotion() ? (ActiveItemCatalog.eItemActiveClasses)m_Potion.Kind : m_Item.ItemClass; }
	eItemActiveTypes GetActiveType() { return IsPotion() ? eItemActiveTypes.COUNT : ActiveItemCatalog.GetActiveType(m_Item.ItemClass); }

	public TargetRange GetRange() {
		if (IsPotion()) return TargetRange.TARGETSAMEPARTY;
		return GetActiveType() == eItemActiveTypes.Prayer ? TargetRange.ENTIREPARTY : TargetRange.TARGETOTHERPARTYRELATIVE;
	}

	public bool IsDefaultAttack() { return TargetSelector.Hostile(GetRange()); }
	public virtual bool IsUsable() { return !IsPotion() || m_Potion.Count > 0; }
	public virtual void Use() { if (IsPotion()) m_Potion.Count--; }

	public void InitializeStatusEffectValidList() { m_ValidStatus = GetWeapons().FindAll(s => s.IsValid()); }
	public List<StatusEffectInstance> GetStatusEffectValidList() { return m_ValidStatus; }

	public EffectDefinition GetHitEffect() {
		if (!IsDefaultAttack()) return new EffectDefinition(EffectCatalog.eEffectTypesImpact.Heal, EffectCatalog.eEffectSounds.Heal);
		int e = (int)GetCurrentElement();
		return new EffectDefinition(s_Impacts[e], s_Sounds[e]);
	}

	/// <summary>Weapons strike twice with the chance GameBalance gives as attack speed.</summary>
	public bool ShouldDoubleAttack() { return GetActiveType() == eItemActiveTypes.Weapon && RandomSource.Chance(GameBalance.GetAttackSpeed()); }

	public int GetAttackPower(CharacterHero hero) {
		if (IsPotion()) return GameBalance.RollPotionValue(m_Potion.Kind);
		return MathUtil.RoundToInt(100f * GameBalance.Damage * m_Item.Multiplier) + hero.GetAttribute(s_Attributes[(int)GetActiveType()]);
	}

	/// <summary>A spell has its class's element; other items have the element of their material, if any.</summary>
	public eElements GetCurrentElement() {
		if (IsPotion()) return eElements.Neutral;
		return m_Item.UseMaterial ? m_Item.Element : ActiveItemCatalog.GetElement(m_Item.ItemClass);
	}

	public eDamageTypes GetDamageType() {
		eItemActiveTypes t = GetActiveType();
		return t == eItemActiveTypes.Spell || t == eItemActiveTypes.Prayer ? eDamageTypes.Magical : eDamageTypes.Physical;
	}

	/// <summary>The class or potion name without its type prefix: Weapon_Sword gives Sword.</summary>
	public string GetItemName() {
		string s = IsPotion() ? m_Potion.Kind.ToString() : m_Item.ItemClass.ToString();
		return s.Substring(s.IndexOf('_') + 1);
	}
}
