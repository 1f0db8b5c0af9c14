/*
 * Base for achievements whose unlock rule comes from a database entry looked up by index. Each
 * subclass reads its settings from the entry's Arguments list in its constructor and overrides one
 * of the virtual tests. The Check methods give every test the same (achievement, value) shape and
 * cast value to whatever that test needs. The met flag is restored from a save reader or starts
 * false, is set only by MarkMet, and is written back together with the entry Id by WriteState.
 */
using UnityEngine;
using System.Collections.Generic;
using Extensions;

public abstract class AchievementData {
  public bool m_bHideDisplay = false;
  protected AchievementEntry profile;
  private bool m_bMet = false;

  public AchievementData(int nIndex, DataReader saveNode) {
    profile = AchievementDatabase.FindById(nIndex);
    // A null reader means there is no saved state, so the achievement starts locked.
    if (saveNode != null) {
      m_bMet = saveNode.ReadBool();
    } else {
      m_bMet = false;
    }
  }

  ////////////

  public void WriteState(BattleWriter bw) {
    // The Id is written before the flag, but the constructor reads only the flag from saveNode
    // because the index arrives as a separate parameter.
    bw.Write(profile.Id);
    bw.Write(m_bMet);
  }

  public bool IsAchievementUnlocked() {
    return m_bMet;
  }

  public int GetStoredNumber() {
    return profile.Id;
  }

  public string GetDescription() {
    return profile.Description;
  }

  public string GetShortDesc() {
    return profile.Title;
  }

  public bool IsUnlockingHero() {
    // COUNT stands for no hero, so any other class value means this achievement unlocks a hero.
    return profile.HeroClass != HeroClasses.eHeroesClasses.COUNT;
  }

  public HeroClasses.eHeroesClasses GetUnlockedHero() {
    return profile.HeroClass;
  }

  public string GetSpriteName() {
    return "Achievement_" + profile.Name;
  }

  public string GetPlayerKey() {
    return profile.GetKey();
  }

  ////////

  protected string GetValue() {
    // Argument getters without an index read the first entry, and their casts throw if the stored
    // object is not of the requested type.
    return (string)ListExtensions.GetFirst<object>(profile.Arguments);
  }

  protected int GetIntValue() {
    return (int)ListExtensions.GetFirst<object>(profile.Arguments);
  }

  protected T GetValue<T>() {
    return (T)ListExtensions.GetFirst<object>(profile.Arguments);
  }

  protected string GetValue(int nIndex) {
    return (string)profile.Arguments[nIndex];
  }

  protected int GetIntValue(int nIndex) {
    return (int)profile.Arguments[nIndex];
  }

  protected T GetValue<T>(int nIndex) {
    return (T)profile.Arguments[nIndex];
  }

  public void MarkMet() {
    m_bMet = true;
  }

  ////

  public bool CheckClasses(AchievementData achievement, object value) {
    return achievement.MatchesClasses(((List<Factions.Side>)value));
  }

  public bool CheckSatisfied(AchievementData achievement, object value) {
    return achievement.IsSatisfied();
  }

  public bool CheckRequiredAmount(AchievementData achievement, object value) {
    return achievement.HasRequiredAmount();
  }

  public bool CheckAltCondition(AchievementData achievement, object value) {
    return achievement.IsAltCondition();
  }

  public bool CheckSlotValue(AchievementData achievement, object value) {
    return achievement.HasSlotValue();
  }

  public bool CheckEventOccurred(AchievementData achievement, object value) {
    List<int> ids = (List<int>)value;
    // value carries the event as its first int and the level as its second.
    return achievement.HasEventOccurred((GameEvents.eEvents)ids[0], ids[1]);
  }

  public bool CheckHeroAvailable(AchievementData achievement, object value) {
    return achievement.IsHeroAvailable();
  }

  public bool CheckLevel(AchievementData achievement, object value) {
    return achievement.HasReachedLevel((int)value);
  }

  /// <summary>
  /// Every default returns false, so a subclass passes only the tests it overrides.
  /// </summary>
  public virtual bool MatchesClasses(List<Factions.Side> aSides) {
    return false;
  }

  public virtual bool IsSatisfied() {
    return false;
  }

  public virtual bool HasRequiredAmount() {
    return false;
  }

  public virtual bool IsAltCondition() {
    return false;
  }

  public virtual bool HasSlotValue() {
    return false;
  }

  public virtual bool HasEventOccurred(GameEvents.eEvents eEvent, int nValue) {
    return false;
  }

  public virtual bool IsHeroAvailable() {
    return false;
  }

  public virtual bool HasReachedLevel(int nValue) {
    return false;
  }
}
