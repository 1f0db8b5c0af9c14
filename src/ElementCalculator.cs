using System.Collections.Generic;
using UnityEngine;

/// <summary>The running game: the party's save, its current encounter and enemies, the end of a room or run, and the element rules.</summary>
public static class ElementCalculator {
	/// <summary>The running game; null when none is on.</summary>
	public static SaveData PlayerInventory;
	/// <summary>Damage factor by eElementRelations: Neutral, Strong, Weak, Absorb.</summary>
	static readonly float[] s_ElementFactors = { 1f, 1.5f, 0.5f, 0f };
	static readonly Overland s_Map = new Overland();

	public static string v_TextCredits {
		get { return ScreenBase.GetText(ET.GUI_TM_B_Credits); }
	}

	public static bool HasActiveSave() {
		return PlayerInventory != null;
	}

	/// <summary>The highest hero level; 1 without a run.</summary>
	public static int GetPlayerLevel() {
		int level = 1;
		if (HasActiveSave()) {
			foreach (HeroStats h in PlayerInventory.Heroes) {
				level = System.Math.Max(level, h.GetLevel());
			}
		}
		return level;
	}

	public static int GetUpgradeLevel() {
		return HasActiveSave() && PlayerInventory.Difficulty < DifficultyLevel.COUNT ? (int)PlayerInventory.Difficulty : 0;
	}

	public static Encounter GetCurrentEncounter() {
		return PlayerInventory.ActiveBattle;
	}

	public static Encounter CreateEncounter(Characters.NpcKind kind) {
		return new Encounter(kind);
	}

	public static DropTable GetDropTable() {
		return GetCurrentEncounter().Drops;
	}

	/// <summary>The slot's enemy: the encounter's NPC as boss, or a follower of its faction, with figures that scale like the heroes'.</summary>
	public static CharacterEnemy CreateEnemy(SpawnID id) {
		Characters.NpcKind kind = GetCurrentEncounter().Kind;
		int strength = (int)id;
		GameBalance.UpdateDerivedStats();
		EnemyData data = new EnemyData();
		data.Boss = id == SpawnID.Boss;
		data.Faction = (Factions.Side)((int)kind % ((int)Factions.Side.COUNT - 1) + 1);
		data.Name = data.Boss ? Characters.GetNPC(kind).DisplayName : data.Faction.ToString();
		data.Element = (eElements)(((int)kind + 1) % ((int)eElements.Leviathan + 1));
		data.Health = GameBalance.RollHealth(null) * strength / 2;
		data.Defense = MathUtil.RoundToInt(GameBalance.GetArmorRating() * strength);
		data.Resistance = MathUtil.RoundToInt(GameBalance.GetMagicResist() * strength);
		data.Skills.Add(CreateSkill(data, strength, eDamageTypes.Physical, TargetRange.TARGETOTHERPARTYRELATIVE, 0));
		if (data.Boss) {
			data.Skills.Add(CreateSkill(data, 1, eDamageTypes.Magical, TargetRange.ENTIREENEMYPARTY, 2));
		}
		GameObject go = new GameObject(data.Name);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<Animation2D>().Initialize(true, (data.Boss ? "NPC_" + kind : "Enemy_" + data.Faction) + "_Idle_1", true);
		GameObject number = new GameObject("v_Number");
		number.transform.parent = go.transform;
		go.AddComponent<BehaviorDamage>().v_Number = number.AddComponent<tk2dTextMesh>();
		CharacterEnemy enemy = go.AddComponent<CharacterEnemy>();
		enemy.Setup(id, data);
		return enemy;
	}

	/// <summary>Rebuilds an enemy from what CharacterEnemy.WriteState wrote.</summary>
	public static CharacterEnemy CreateEnemy(DataReader r) {
		CharacterEnemy enemy = CreateEnemy(r.ReadEnum<SpawnID>());
		enemy.ReadState(r);
		return enemy;
	}

	static EnemyProfile CreateSkill(EnemyData data, int strength, eDamageTypes type, TargetRange range, int cooldown) {
		EnemyProfile skill = new EnemyProfile();
		skill.power = MathUtil.RoundToInt(100f * GameBalance.Damage * strength);
		skill.damageType = type;
		skill.currentElement = data.Element;
		skill.statusEffectList.Add(new StatusEffectInstance(ItemActive.s_Statuses[(int)data.Element], GameBalance.GetStatusApplyChance()));
		skill.Range = range;
		skill.cooldown = cooldown;
		return skill;
	}

	public static bool IsFreeEscapeBattle() {
		Encounter e = HasActiveSave() ? PlayerInventory.ActiveBattle : null;
		return e != null && e.FreeEscape;
	}

	/// <summary>Neutral on either side stays neutral, an element absorbs itself, and each beats the next: Phoenix, Griffon, Wyrm, Leviathan, Phoenix.</summary>
	public static eElementRelations GetElementRelation(eElements source, eElements target) {
		if (source == eElements.Neutral || target == eElements.Neutral) {
			return eElementRelations.Neutral;
		}
		if (source == target) {
			return eElementRelations.Absorb;
		}
		switch ((target - source + 4) % 4) {
		case 1: return eElementRelations.Strong;
		case 3: return eElementRelations.Weak;
		default: return eElementRelations.Neutral;
		}
	}

	public static float CalculateElementFactorDamage(eElementRelations relation) {
		return s_ElementFactors[(int)relation];
	}

	/// <summary>Closes the run with this result: its report goes to the graveyard and the run is no longer resumable.</summary>
	public static void ApplyTier(SaveData.Tier tier) {
		List<QuestReport> graves = null;
		GameSettings.GetGraveyard(ref graves);
		graves.Add(new QuestReport(tier, PlayerInventory));
		PlayerInventory = null;
		GameSettings.Save();
	}

	public static void GameOver(SaveData.Tier tier) {
		ApplyTier(tier);
		MathUtil.LoadScene(eScenes.eSceneGraveyard);
	}

	/// <summary>Leaves the room for the overland and saves there; a won battle counts its boss and is done.</summary>
	public static void FinishRoom() {
		Encounter battle = PlayerInventory.ActiveBattle;
		if (ScreenBase.CurrentScene == eScenes.eSceneBattle && battle != null) {
			Achievements.RecordBossKill(battle.Kind);
			PlayerInventory.Battles.Add(battle);
			PlayerInventory.ActiveBattle = null;
		}
		MathUtil.LoadScene(eScenes.eSceneOverland);
		GameSettings.Save(false);
	}

	public static Overland GetMap() {
		return s_Map;
	}
}
