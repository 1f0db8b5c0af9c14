/// <summary>An enemy in battle, built from its spawn id and data; it is unconscious while stunned.</summary>
public class CharacterEnemy : Character {
	SpawnID m_ID;
	EnemyData m_Data;

	public Factions.Side Faction { get { return m_Data.Faction; } }

	/// <summary>Called by the enemy factory; each enemy needs its own EnemyProfile objects (they keep the skill's rest turns).</summary>
	public void Setup(SpawnID id, EnemyData data) {
		m_ID = id;
		m_Data = data;
		m_MaxHealth = HP = data.Health;
		foreach (EnemyProfile p in data.Skills) p.characterName = data.Name;
		m_Material_OriginalRenderer = renderer.material;
	}

	public EnemyData GetData() { return m_Data; }
	public EnemyProfile GetSkill(int i) { return m_Data.Skills[i]; }
	public int IndexOfSkill(EnemyProfile p) { return m_Data.Skills.IndexOf(p); }
	public override CharacterType GetCharacterType() { return CharacterType.ENEMY; }
	public override string GetCharacterName() { return m_Data.Name; }
	public override bool IsBoss() { return m_Data.Boss; }
	public bool IsConscious() { return IsAlive() && !HasStatus(eStatusEffects.Stunned); }
	public eElements GetCurrentElement() { return m_Data.Element; }
	public override int GetDefense() { return m_Data.Defense; }
	public override int GetResistance() { return m_Data.Resistance; }

	/// <summary>The spawn id comes first: ElementCalculator.CreateEnemy(DataReader) reads it, builds the enemy, then calls ReadState.</summary>
	public override void WriteState(BattleWriter w) {
		w.Write(m_ID);
		base.WriteState(w);
		foreach (EnemyProfile p in m_Data.Skills) w.Write(p.wait);
	}

	public override void ReadState(DataReader r) {
		base.ReadState(r);
		foreach (EnemyProfile p in m_Data.Skills) p.wait = r.ReadInt();
	}
}
