using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A party hero bound to its save record: class, health, level, attributes, equipped items and poses.</summary>
public class CharacterHero : Character {
	static readonly Dictionary<int, string> s_AnimationNames = new Dictionary<int, string>();

	public int Index;
	public bool Taunting;
	public SpeechBubble v_SpeechBubble;
	public ItemActive[] ActiveItems = new ItemActive[0];
	public List<ItemActiveSkill> ActiveSkills = new List<ItemActiveSkill>();

	HeroStats m_Stats;
	List<ItemPassive> m_Passives = new List<ItemPassive>();

	protected override int HP { get { return m_Stats.Health; } set { m_Stats.Health = value; } }

	/// <summary>Takes the hero's class, figures and equipped items from its save record; potions of the bag are shared slots.</summary>
	public void Bind(HeroStats stats) {
		m_Stats = stats;
		Index = ElementCalculator.PlayerInventory.Heroes.IndexOf(stats);
		m_Passives.Clear();
		foreach (InventoryItem i in stats.EquippedPassives)
			if (i != null) m_Passives.Add(PassiveCatalog.GetPassive(i.Passive.ItemClass));
		List<ItemActive> items = new List<ItemActive>();
		foreach (InventoryItem i in stats.EquippedActives)
			if (i != null) items.Add(ItemActive.Create(i));
		foreach (InventoryItem i in ElementCalculator.PlayerInventory.Items)
			if (i.Potion != null) items.Add(ItemActive.Create(i));
		ActiveItems = items.ToArray();
		ActiveSkills.Clear();
		foreach (ItemActive a in ActiveItems)
			if (a is ItemActiveSkill) ActiveSkills.Add((ItemActiveSkill)a);
		m_Material_OriginalRenderer = renderer.material;
		Taunting = false;
		RefreshStats();
	}

	public HeroStats GetStats() { return m_Stats; }
	public override CharacterType GetCharacterType() { return CharacterType.PLAYER; }
	public override string GetCharacterName() { return m_Stats.GetHeroData().Nickname; }
	public eGender GetGender() { return m_Stats.GetHeroData().Gender; }
	public ItemActive GetItem(int i) { return ActiveItems[i]; }
	public int IndexOfItem(ItemActive item) { return Array.IndexOf(ActiveItems, item); }

	public override float GetStatusImmunity(eStatusEffects e) {
		float f = 0f;
		foreach (ItemPassive p in m_Passives) f += p.HasStatusEffect(e);
		return f;
	}

	public override int GetDefense() { return GetAttribute(eHeroAttributes.STR) / 4; }
	public override int GetResistance() { return GetAttribute(eHeroAttributes.FAI) / 4; }

	public int GetLevel() { return m_Stats.GetLevel(); }

	/// <summary>Halfway between the base cost and the cost of the hero's level, plus the bonuses of the passive items.</summary>
	public int GetAttribute(eHeroAttributes a) {
		int v = (GameBalance.GetCost(GetLevel()) + GameBalance.GetBaseCost()) / 2;
		foreach (ItemPassive p in m_Passives) v += p.GetAttributeBonus(a);
		return v;
	}

	/// <summary>Heroes have no element; the armour's element bonus (percent) weakens attacks of that element.</summary>
	public void CalculateElementFactorDamage(eElements source, ref float factor, ref eElementRelations relation) {
		float bonus = 0f;
		foreach (ItemPassive p in m_Passives) bonus += p.GetElementBonus(source);
		if (bonus > 0f) relation = eElementRelations.Weak;
		factor = Math.Max(0f, 1f - bonus / 100f);
	}

	public void PrepareForRoom() {
		Array.Clear(m_Status, 0, m_Status.Length);
		Taunting = false;
	}

	public void MoveTo(float x, float y, float z) { transform.localPosition = new Vector3(x, y, z); }

	public void RefreshStats() {
		GameBalance.UpdateDerivedStats();
		m_MaxHealth = GameBalance.RollHealth(this);
		HP = Math.Min(HP, m_MaxHealth);
	}

	public void UpdateAppearance() { SetFrame(IsAlive() ? eAnimationFrames.Idle1 : eAnimationFrames.Dead, false); }
	public void ShowStandingFrame(bool first) { SetFrame(first ? eAnimationFrames.Idle1 : eAnimationFrames.Idle2, false); }
	public void SetAlarm(bool on) { SetFrame(on ? eAnimationFrames.Alarm : eAnimationFrames.Idle1, false); }

	/// <summary>Shows the pose; restart plays it from its first frame even when it is already shown.</summary>
	public void SetFrame(eAnimationFrames frame, bool restart) {
		Animation2D a = GetComponent<Animation2D>();
		string name = GetAnimationNameCached(m_Stats.GetHeroData().HeroClass, frame);
		if (restart) a.Initialize(true, name, true);
		else a.PlayAnimationCached(true, name, true);
	}

	/// <summary>Class, frame and frame number, e.g. Adventurer_Idle_1 or Adventurer_Walking_1.</summary>
	public static string GetAnimationNameCached(HeroClasses.eHeroesClasses c, eAnimationFrames frame) {
		int key = (int)c * 100 + (int)frame;
		string name;
		if (!s_AnimationNames.TryGetValue(key, out name)) {
			string f = frame.ToString();
			f = char.IsDigit(f[f.Length - 1]) ? f.Insert(f.Length - 1, "_") : f + "_1";
			s_AnimationNames[key] = name = c + "_" + f;
		}
		return name;
	}

	public override void WriteState(BattleWriter w) {
		base.WriteState(w);
		foreach (ItemActiveSkill s in ActiveSkills) w.Write(s.Cooldown);
	}

	public override void ReadState(DataReader r) {
		base.ReadState(r);
		foreach (ItemActiveSkill s in ActiveSkills) s.Cooldown = r.ReadInt();
	}
}
