using UnityEngine;

public class RaceRequirement : AchievementData {

  HeroClasses.eRaces m_eHeroRace;

  public RaceRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode) {
    m_eHeroRace = GetValue<HeroClasses.eRaces>();
  }

  public override bool IsSatisfied() {
    if (ElementCalculator.HasActiveSave()) {
      // Every hero must be of the race. An empty list counts as satisfied.
      foreach (HeroStats hero in ElementCalculator.PlayerInventory.Heroes) {
        if (hero.GetHeroData().Race != m_eHeroRace) {
          return false;
        }
      }

      return true;
    }

    return false;
  }
}
