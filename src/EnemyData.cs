using System.Collections.Generic;

/// <summary>What an enemy is: name, figures, element, boss flag, faction and skills.</summary>
public class EnemyData {
	public string Name;
	public int Health, Defense, Resistance;
	public eElements Element;
	public bool Boss;
	public Factions.Side Faction;
	public List<EnemyProfile> Skills = new List<EnemyProfile>();
}
