using UnityEngine;
using System.Collections.Generic;
using Extensions;

/// <summary>
/// Base for all achievements. Settings come from the database entry for the index, and the only
/// saved state is the met flag.
/// </summary>
public abstract class AchievementData {
  public bool m_bHideDisplay = false;
  protected AchievementEntry profile;
  private bool m_bReward = false;

  public AchievementData(int nIndex, DataReader saveNode) {
    profile = AchievementDatabase.FindById(nIndex);
    // A null save node means no saved record, so the achievement starts unmet.
    if (saveNode != null) {
      m_bReward = saveNode.ReadBool();
    } else {
      m_bReward = false;
    }
  }

  ////////////

  public void WriteState(BattleWriter bw) {
    // The id is written before the flag, but the constructor reads only the flag, so a reader must
    // already be past the id when it builds from this record.
    bw.Write(profile.Id);
    bw.Write(m_bReward);
  }

  public bool IsAchievementUnlocked() {
    return m_bReward;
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
    // COUNT marks an entry that unlocks no hero.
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
    // Arguments are stored as objects and these casts unbox them. A stored type that differs from
    // the one asked for throws.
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
    m_bReward = true;
  }

  ////

  public bool CheckClasses(AchievementData egg, object eggs) {
    return egg.MatchesClasses(((List<Factions.Side>)eggs));
  }

  public bool CheckSatisfied(AchievementData egg, object eggs) {
    return egg.IsSatisfied();
  }

  public bool CheckRequiredAmount(AchievementData egg, object eggs) {
    return egg.HasRequiredAmount();
  }

  public bool CheckAltCondition(AchievementData egg, object eggs) {
    return egg.IsAltCondition();
  }

  public bool CheckSlotValue(AchievementData egg, object eggs) {
    return egg.HasSlotValue();
  }

  public bool CheckEventOccurred(AchievementData egg, object eggs) {
    // The list must hold the event id at index 0 and the level at index 1.
    List<int> ids = (List<int>)eggs;
    return egg.HasEventOccurred((GameEvents.eEvents)ids[0], ids[1]);
  }

  public bool CheckHeroAvailable(AchievementData egg, object eggs) {
    return egg.IsHeroAvailable();
  }

  public bool CheckLevel(AchievementData egg, object eggs) {
    return egg.HasReachedLevel((int)eggs);
  }

  /// <summary>
  /// Each default returns false, so a subtype only has to override its own condition.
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
