/*
 * Serializable value record of one fallen hero: class, level, death count, combat and turn totals,
 * dungeon, defeating side and status effect.
 */
using UnityEngine;
using System;

[Serializable] 
public struct DeadHeroData {
    public HeroClasses.eHeroesClasses HeroClass;
    public int Level;
    public int DeathCount;
    public int DamageDealt;
    public int DamageReceived;
    public NameFormatter.eDungeons Dungeon;
    public Factions.Side DefeatSide;
    public eStatusEffects StatusEffect;
    public int HealDealt;
    public int Kills;
    public int SkillsUsed;
    public int TurnsTotal;
    public int Revives;
}
