/*
 * Holds the state of one run and its campaign, including heroes, inventory, gold, quests, battles,
 * map position and many counters. It moves this state to and from binary streams in three separate
 * groups: campaign data (WriteCampaign/ReadCampaign), the run itself (SaveGame/LoadGame) and
 * statistics (WriteTallies/ReadTallies). Each reader consumes fields in exactly the order its
 * writer emits them, and the parts that may be null are guarded by presence markers. LoadGame and
 * ReadTallies fill heroes already in the list, so ReadCampaign, which builds the heroes, has to
 * run first. During play, RecordBattleResult turns action results into per-hero stats and tallies
 * and passes defeated sides to Achievements.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SaveData
{
  public List<HeroStats> Heroes;
  public List<InventoryItem> Items;
  /// <summary>
  /// Private, and changed only through IncreaseGold, RemoveGold and LoadGame; it starts at
  /// GameBalance.RunStartGold.
  /// </summary>
  int gold;
  SessionInfo session;
  public DifficultyLevel Difficulty;
  public List<TreasureTable.eTreasureTypes> OpenedTreasures;
  public List<Encounter> Battles;
  /// <summary>
  /// Null until assigned. Only each encounter's Kind is saved, so loading rebuilds these from their
  /// kinds rather than restoring their full state.
  /// </summary>
  public List<Encounter> PendingBattles;
  public Encounter ActiveBattle;
  public List<InventoryItem> Equipment;
  public List<InventoryItem> Accessories;
  public List<GameEvents.eEvents> TriggeredEvents;
  public Overland.MapLocation CurrentLocation;
  public List<Characters.NpcKind> Npcs;
  /// <summary>
  /// Grows alongside gold in IncreaseGold unless skipped, and is never lowered by RemoveGold.
  /// </summary>
  int bonusScore;
  public int Turns;
  public int Retries;
  public int Escapes;

  /// <summary>
  /// One entry per turn; RecordBattleResult increments the last entry, and its length becomes a
  /// hero's LastDefeatTurn.
  /// </summary>
  public List<int> TurnHistory;
  public TallyBook ItemTallies;
  public TallyBook PotionTallies;
  public TallyBook StatusTallies;
  public TallyBook EnemyStatusTallies;
  public int Wins;
  public int Losses;
  public int TreasuresSucceeded;
  public int TreasuresFailed;
  public int TreasuresDestroyed;
  public int Revives;
  /// <summary>
  /// Four slots starting at zero, summed by GetTotalCounters and saved whole as an int list.
  /// </summary>
  public List<int> Counters;
  // Loot counts (stored with the tallies) and shop stock (not stored) of this session.
  public int UniqueCount, NormalCount;
  public List<InventoryItem> ShopConsumables, ShopEquipment;

  /// <summary>
  /// COUNT lies past the last real campaign and is the value held until ReadCampaign sets one.
  /// </summary>
  public eCampaigns Campaign = eCampaigns.COUNT;

  public enum eCampaigns
  {
    Campaign1 = 0,
    Campaign2 = 1,
    Campaign3 = 2,
    COUNT = 3
  }

  public enum Tier
  {
    Low = 0,
    Medium = 1,
    High = 2
  }

  public List<Objective> Quests = new List<Objective>();

  /// <summary>
  /// Most lists start empty, but PendingBattles, ActiveBattle, Equipment and Accessories start null
  /// and stay null until assigned; the save format keeps that null through presence markers. Heroes
  /// also starts empty and is filled by ReadCampaign.
  /// </summary>
  public SaveData()
  {
    this.Campaign = eCampaigns.COUNT;
    this.Heroes = new List<HeroStats>();
    this.Items = new List<InventoryItem>();
    this.gold = GameBalance.RunStartGold;
    this.Quests = new List<Objective>();
    this.session = null;
    this.Difficulty = DifficultyLevel.COUNT;
    this.OpenedTreasures = new List<TreasureTable.eTreasureTypes>();
    this.PendingBattles = null;
    this.Battles = new List<Encounter>();
    this.ActiveBattle = null;
    this.Equipment = null;
    this.Accessories = null;
    this.TriggeredEvents = new List<GameEvents.eEvents>();
    this.CurrentLocation = Overland.MapLocation.None;
    this.Npcs = new List<Characters.NpcKind>();
    this.bonusScore = 0;
    this.Turns = 0;
    this.Retries = 0;
    this.Escapes = 0;
    this.TurnHistory = new List<int>();
    this.ItemTallies = new TallyBook();
    this.PotionTallies = new TallyBook();
    this.StatusTallies = new TallyBook();
    this.EnemyStatusTallies = new TallyBook();
    this.Wins = 0;
    this.Losses = 0;
    this.TreasuresSucceeded = 0;
    this.TreasuresFailed = 0;
    this.TreasuresDestroyed = 0;
    this.Revives = 0;
    this.Counters = new List<
      int>() {
        0,
        0,
        0,
        0
      };
  }

  /// <summary>
  /// One record is written per hero with no count in front, while ReadCampaign reads back exactly
  /// three. The two only line up when the list holds three heroes.
  /// </summary>
  public void WriteCampaign(BattleWriter writer)
  {
    writer.Write(this.Campaign);

    for (int i = 0; i < Heroes.Count; i++) {
      this.Heroes[i].WriteCampaign(writer);
    }

    writer.Write(this.TriggeredEvents.Count);
    for (int i = 0; i < TriggeredEvents.Count; i++) {
      writer.Write(this.TriggeredEvents[i]);
    }

  }

  public void ReadCampaign(DataReader reader)
  {
    this.Campaign = reader.ReadEnum<eCampaigns>();

    this.Heroes = new List<HeroStats>();
    // The hero count is fixed at three here because the stream carries no count for it.
    for (int i = 0; i < 3; i++) {
      this.Heroes.Add(new HeroStats(reader));
    }

    int eventCount = reader.ReadInt();
    this.TriggeredEvents = new List<GameEvents.eEvents>();
    for (int i = 0; i < eventCount; i++) {
      this.TriggeredEvents.Add(reader.ReadEnum<GameEvents.eEvents>());
    }

  }

  /// <summary>
  /// LoadGame reads every field in this same order, so adding, removing or reordering a write here
  /// needs the matching change there.
  /// </summary>
  public void SaveGame(BattleWriter writer)
  {
    writer.Write(this.gold);

    for (int i = 0; i < this.Heroes.Count; i++) {
      this.Heroes[i].SaveGame(writer);
    }

    writer.Write(this.Items.Count);
    for (int i = 0; i < this.Items.Count; i++) {
      this.Items[i].Save(writer);
    }

    // A presence marker is written first, and the contents follow only when it reports a value;
    // LoadGame mirrors this with ReadHasValue.
    if (writer.WriteHasValue(this.GetSession())) {
      this.GetSession().Save(writer);
    }

    writer.Write(this.Difficulty);
    writer.Write(this.OpenedTreasures.Count);
    for (int i = 0; i < this.OpenedTreasures.Count; i++) {
      writer.Write(this.OpenedTreasures[i]);
    }

    writer.Write(this.Battles.Count);
    for (int i = 0; i < this.Battles.Count; i++) {
      this.Battles[i].Save(writer);
    }

    // Only each pending encounter's Kind is written, not its full state as with Battles above.
    if (writer.WriteHasValue(this.PendingBattles)) {
      writer.Write(this.PendingBattles.Count);
      for (int i = 0; i < this.PendingBattles.Count; i++) {
        writer.Write(this.PendingBattles[i].Kind);
      }

    }

    if (writer.WriteHasValue(this.ActiveBattle)) {
      writer.Write(this.ActiveBattle.Kind);
    }

    writer.Write(this.Quests.Count);
    for (int i = 0; i < this.Quests.Count; i++) {
      this.Quests[i].Save(writer);
    }

    if (writer.WriteHasValue(this.Equipment)) {
      writer.Write(this.Equipment.Count);
      for (int i = 0; i < this.Equipment.Count; i++) {
        this.Equipment[i].Save(writer);
      }

    }

    if (writer.WriteHasValue(this.Accessories)) {
      writer.Write(this.Accessories.Count);
      for (int i = 0; i < this.Accessories.Count; i++) {
        this.Accessories[i].Save(writer);
      }

    }

    writer.Write(this.CurrentLocation);
    writer.Write(this.bonusScore);
    writer.Write(this.Turns);
    writer.Write(this.Retries);
    writer.Write(this.Escapes);

    writer.Write(this.Wins);
    writer.Write(this.Losses);
    writer.Write(this.TreasuresSucceeded);
    writer.Write(this.TreasuresFailed);
    writer.Write(this.TreasuresDestroyed);
    writer.Write(this.Revives);
    writer.WriteIntList(this.Counters);
  }

  /// <summary>
  /// Items, OpenedTreasures, Battles and Quests are appended to rather than replaced, so a fresh
  /// SaveData yields exactly the saved entries. Heroes must already exist, from ReadCampaign,
  /// because each one reads its own part and the stream has no hero count.
  /// </summary>
  public void LoadGame(DataReader reader)
  {
    this.gold = reader.ReadInt();

    for (int i = 0; i < this.Heroes.Count; i++) {
      this.Heroes[i].LoadGame(reader);
    }

    int itemCount = reader.ReadInt();
    for (int i = 0; i < itemCount; i++) {
      this.Items.Add(InventoryItem.Load(reader));
    }

    if (reader.ReadHasValue()) {
      this.SetSession(new SessionInfo(reader));
    }

    this.Difficulty = reader.ReadEnum<DifficultyLevel>();

    int treasureCount = reader.ReadInt();
    for (int i = 0; i < treasureCount; i++) {
      this.OpenedTreasures.Add(reader.ReadEnum<TreasureTable.eTreasureTypes>());
    }

    int battleCount = reader.ReadInt();
    for (int i = 0; i < battleCount; i++) {
      this.Battles.Add(new Encounter(reader));
    }

    if (reader.ReadHasValue()) {
      this.PendingBattles = new List<Encounter>();
      int pendingCount = reader.ReadInt();
      for (int i = 0; i < pendingCount; i++) {
        // Each pending encounter is rebuilt from its kind through
        // ElementCalculator.CreateEncounter, so it comes back as that call creates it.
        this.PendingBattles.Add(ElementCalculator.CreateEncounter(reader.ReadEnum<Characters.NpcKind>()));
      }

    }

    if (reader.ReadHasValue()) {
      this.ActiveBattle = ElementCalculator.CreateEncounter(reader.ReadEnum<Characters.NpcKind>());
    }

    int questCount = reader.ReadInt();
    for (int i = 0; i < questCount; i++) {
      this.Quests.Add(new Objective(reader));
    }

    if (reader.ReadHasValue()) {
      int equipmentCount = reader.ReadInt();
      this.Equipment = new List<InventoryItem>();
      for (int i = 0; i < equipmentCount; i++) {
        this.Equipment.Add(InventoryItem.Load(reader));
      }

    }

    if (reader.ReadHasValue()) {
      int accessoryCount = reader.ReadInt();
      this.Accessories = new List<InventoryItem>();
      for (int i = 0; i < accessoryCount; i++) {
        this.Accessories.Add(InventoryItem.Load(reader));
      }

    }

    this.CurrentLocation = reader.ReadEnum<Overland.MapLocation>();
    // These overloads fill the fields in place, in the same order SaveGame wrote them.
    reader.ReadInt(ref bonusScore);
    reader.ReadInt(ref Turns);
    reader.ReadInt(ref Retries);
    reader.ReadInt(ref Escapes);

    reader.ReadInt(ref Wins);
    reader.ReadInt(ref Losses);
    reader.ReadInt(ref TreasuresSucceeded);
    reader.ReadInt(ref TreasuresFailed);
    reader.ReadInt(ref TreasuresDestroyed);
    reader.ReadInt(ref Revives);
    this.Counters = reader.ReadIntList();
  }

  /// <summary>
  /// Per-hero tallies come first without a count, so ReadTallies needs the same heroes in the same
  /// order.
  /// </summary>
  public void WriteTallies(BattleWriter writer)
  {
    for (int i = 0; i < this.Heroes.Count; i++) {
      this.Heroes[i].WriteTallies(writer);
    }

    writer.WriteIntList(TurnHistory);
    this.ItemTallies.Save(writer);
    this.PotionTallies.Save(writer);
    this.StatusTallies.Save(writer);
    this.EnemyStatusTallies.Save(writer);
    writer.Write(this.UniqueCount);
    writer.Write(this.NormalCount);
  }

  public void ReadTallies(DataReader reader)
  {
    for (int i = 0; i < this.Heroes.Count; i++) {
      this.Heroes[i].ReadTallies(reader);
    }

    this.TurnHistory = reader.ReadIntList();
    this.ItemTallies = new TallyBook(reader);
    this.PotionTallies = new TallyBook(reader);
    this.StatusTallies = new TallyBook(reader);
    this.EnemyStatusTallies = new TallyBook(reader);
    this.UniqueCount = reader.ReadInt();
    this.NormalCount = reader.ReadInt();
  }

  public SessionInfo GetSession()
  {
    return this.session;
  }

  public void SetSession(SessionInfo value)
  {
    this.session = value;
  }

  public int GetGold()
  {
    return this.gold;
  }

  public int GetBonusScore()
  {
    return this.bonusScore;
  }

  /// <summary>
  /// The progress step of the run: how many quests have been taken.
  /// </summary>
  public int GetCurrentStep()
  {
    return this.Quests.Count;
  }

  /// <summary>
  /// Returns the count of the first potion item of that kind, or 0 when the inventory has none.
  /// </summary>
  public int GetPotionCount(ItemPotion.PotionKind kind)
  {
    foreach (InventoryItem item in this.Items) {
      if (item.ItemType == eItemTypes.Potion && item.Potion.Kind == kind) {
        return item.Potion.Count;
      }
    }

    return 0;
  }

  public int GetTotalDefeats()
  {
    int total = 0;
    foreach (HeroStats hero in this.Heroes) {
      total += hero.Defeats;
    }

    return total;
  }

  public int GetTotalCounters()
  {
    int total = 0;
    foreach (int counter in this.Counters) {
      total += counter;
    }

    return total;
  }

  /// <summary>
  /// Negative experience is treated as 0. Only heroes with Health above zero gain it: 30 experience
  /// with heroes at health 10, 0 and 5 gives 30 to the first and third only.
  /// </summary>
  public void IncreaseEXP(int experience)
  {
    MathUtil.ClampNonNegative(ref experience);

    for (int i = 0; i < this.Heroes.Count; i++) {
      if (this.Heroes[i].Health > 0) {
        this.Heroes[i].Experience += experience;
      }
    }

  }

  /// <summary>
  /// The bonus score grows together with the gold unless skipBonus is set; for example,
  /// IncreaseGold(50, true) raises only the gold.
  /// </summary>
  public void IncreaseGold(int amount, bool skipBonus = false)
  {
    // A negative amount becomes 0, so this call can never lower gold or the bonus score.
    amount = MathUtil.ClampNonNegative(amount);
    this.gold += amount;
    if (!skipBonus) {
      this.bonusScore += amount;
    }

  }

  /// <summary>
  /// The gold never goes below zero: removing 80 from 50 leaves 0. The bonus score is not reduced.
  /// </summary>
  public void RemoveGold(int amount)
  {
    // Clamping the amount stops a negative removal from adding gold.
    amount = MathUtil.ClampNonNegative(amount);
    this.gold -= amount;
    MathUtil.ClampNonNegative(ref gold);
  }

  /// <summary>
  /// Adds to the first matching potion stack only. When no potion of that kind is in the inventory,
  /// nothing is added, and a count of zero or less is ignored.
  /// </summary>
  public void AddPotion(ItemPotion.PotionKind kind, int count)
  {
    if (count <= 0) {
      return;
    }

    foreach (InventoryItem item in this.Items) {
      if (item.ItemType == eItemTypes.Potion && item.Potion.Kind == kind) {
        item.Potion.Count += count;
        return;
      }
    }
  }

  /// <summary>
  /// Folds one batch of action results into hero stats, tallies and achievements. An empty or null
  /// list changes nothing, including the turn counter.
  /// </summary>
  public void RecordBattleResult(List<ActionResult> results)
  {
    if (Extensions.ListExtensions.IsNullOrEmpty<ActionResult>(results)) {
      return;
    }

    // Expects TurnHistory to hold at least one entry for the current turn; the constructor leaves
    // it empty.
    int lastIndex = this.TurnHistory.Count - 1;
    this.TurnHistory[lastIndex]++;
    List<Factions.Side> defeatedSides = new List<Factions.Side>();
    bool targetFailed = false;
    foreach (ActionResult result in results) {
      HeroStats actorStats = null;
      Character actor = null;
      if (result.Source != null) {
        actor = result.Source.GetCharacter();
      }

      if (actor != null && actor.IsHero()) {
        actorStats = ((CharacterHero)result.Source.GetCharacter()).GetStats();
        // Hero actions go to PotionTallies or ItemTallies, keyed by the used item's active class,
        // and only potions raise the hero's PotionsUsed.
        if (result.Source.GetItem().IsPotion()) {
          this.PotionTallies.Add((int)result.Source.GetItem().GetItemActiveClass());
          actorStats.PotionsUsed++;
        } else {
          this.ItemTallies.Add((int)result.Source.GetItem().GetItemActiveClass());
        }
      }

      foreach (HitResult hit in result.resultCharacterList) {
        if (hit.resultCharacter.IsHero()) {
          HeroStats targetStats = ((CharacterHero)hit.resultCharacter).GetStats();
          // Effects on a hero are counted as hero-caused or enemy-caused depending on the actor,
          // and are not counted at all when there is no actor.
          foreach (eStatusEffects effect in hit.statusIsInflicted) {
            if (actor != null && actor.IsHero()) {
              this.StatusTallies.Add((int)effect);
            } else if (actor != null && actor.IsEnemy()) {
              this.EnemyStatusTallies.Add((int)effect);
            }
          }

          if (hit.damageReceived > 0) {
            targetStats.DamageTaken += hit.damageReceived;
          }

          if (hit.Killed) {
            targetStats.Defeats++;
            // Stores the number of turn entries so far, not the value of the last entry.
            targetStats.LastDefeatTurn = this.TurnHistory.Count;
            targetStats.LastDefeatEncounter = ElementCalculator.GetCurrentEncounter().Kind;
            if (actor != null && actor.IsEnemy()) {
              // With no enemy actor, such as a hero or no source at all, the side is recorded as
              // None.
              targetStats.LastDefeatSide = ((CharacterEnemy)actor).Faction;
            } else {
              targetStats.LastDefeatSide = Factions.Side.None;
            }

            targetStats.LastDefeatCause = hit.Cause;
          }

          // A single target-side failure anywhere in the batch is enough to report it once to
          // Achievements.
          if (hit.OutcomeMode == HitResult.eOutcomeModes.FailByTarget) {
            targetFailed = true;
          }
        } else {
          // On non-hero targets, only status effects caused by heroes are tallied; enemy-caused
          // ones are dropped.
          if (actor != null && actor.IsHero()) {
            foreach (eStatusEffects effect in hit.statusIsInflicted) {
              this.StatusTallies.Add((int)effect);
            }
          }

          if (hit.Killed) {
            // The enemy's side is recorded once per kill, so killing two enemies of the same side
            // adds that side twice.
            defeatedSides.Add(((CharacterEnemy)hit.resultCharacter).Faction);
            if (actorStats != null) {
              actorStats.Kills++;
            }
          }
        }

        if (actorStats != null) {
          // The sign of the hit splits the hero actor's totals. Damage of 15 adds 15 to
          // DamageDealt, and -20 adds 20 to HealingDone. This also covers hits on other heroes, so
          // healing an ally counts as HealingDone.
          if (hit.damageReceived >= 0) {
            actorStats.DamageDealt += hit.damageReceived;
          } else {
            actorStats.HealingDone += -hit.damageReceived;
          }
        }
      }
    }

    // All achievement changes from this batch are made between BeginUpdate and EndUpdate. The
    // kills are passed as one list of sides.
    Achievements.BeginUpdate();
    Achievements.RecordKills(defeatedSides);
    if (targetFailed) {
      Achievements.RecordFailByTarget();
    }

    Achievements.EndUpdate();
  }
}
