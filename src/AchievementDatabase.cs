/*
 * Holds the achievement list read from a binary data asset and answers lookups by id or by
 * position. Load must run before any other member, because every lookup reads the static list that
 * Load creates, and each call to Load replaces that list wholesale. The extra arguments of each
 * record depend on its achievement type. After a record is read, the star-delimited tokens in its
 * title are filled in through DataLoader.ReplaceTokens, with ResolveVariable as the resolver, so a
 * title can quote the record's own numbers. Lookups by id are a linear scan over the list.
 */
using System;
using System.Collections.Generic;
using Extensions;

public static class AchievementDatabase
{
    /// <summary>
    /// Read once per record; the value decides how many arguments Load reads and of what kind.
    /// COUNT (11) is one past the last real type.
    /// </summary>
    public enum eAchievementTypes
    {
        KillEnemy = 0,
        NPCHappy = 1,
        DungeonsCountSession = 2,
        PotionsUsedCountSession = 3,
        RevivesCountSession = 4,
        DeathsCountSession = 5,
        DrinkCountSession = 6,
        OverlandEventOption = 7,
        ConcealedEvaded = 8,
        Party = 9,
        DefeatCountPersistent = 10,
        COUNT = 11
    }

    /// <summary>
    /// Null until Load runs. Entries stay in file order, which is the order GetId and GetKeyAt
    /// index into.
    /// </summary>
    private static List<AchievementEntry> achievements;

    private static readonly string ValuePrefix = "V";

    /// <summary>
    /// Returns the first entry with a matching id, so when ids repeat, the later entries can't be
    /// reached here; returns null when nothing matches.
    /// </summary>
    public static AchievementEntry FindById(int id)
    {
        foreach (AchievementEntry entry in
                 achievements)
        {
            if (entry.Id == id)
            {
                return entry;
            }
        }

        return null;
    }

    /// <summary>
    /// index runs from 0 to GetCount() - 1; a value outside that range throws from the list
    /// indexer.
    /// </summary>
    public static int GetId(int index)
    {
        return achievements[index].Id;
    }

    public static string GetKeyAt(int index)
    {
        return achievements[index].GetKey();
    }

    public static int GetCount()
    {
        return achievements.Count;
    }

    public static bool Exists(int id)
    {
        return FindById(id) != null;
    }

    /// <summary>
    /// Each record is laid out as id, name, type, type-specific arguments, hero class, description
    /// and title. The switch must read exactly the fields written for that type, or every later
    /// field and record is read out of step.
    /// </summary>
    public static void Load(DataReader reader)
    {
        achievements = new List<AchievementEntry>();
        int count = reader.ReadInt();
        for (int i = 0; i < count; i++)
        {
            AchievementEntry entry =
                new AchievementEntry();
            entry.Id =
                reader.ReadInt();
            entry.Name = reader.ReadString();
            entry.AchievementType = reader.ReadEnum<eAchievementTypes>();
            switch (entry.AchievementType)
            {
                case eAchievementTypes.KillEnemy:
                    entry.Arguments.Add(reader
                        .ReadEnum<Factions.Side>());
                    break;
                case eAchievementTypes.NPCHappy:
                    entry.Arguments.Add(reader
                        .ReadEnum<Characters.NpcKind>());
                    entry.Arguments.Add(reader
                        .ReadInt());
                    break;
                case eAchievementTypes.OverlandEventOption:
                    entry.Arguments.Add(reader.ReadString());
                    entry.Arguments.Add(reader
                        .ReadInt());
                    break;
                case eAchievementTypes.DungeonsCountSession:
                case eAchievementTypes.PotionsUsedCountSession:
                case eAchievementTypes.RevivesCountSession:
                case eAchievementTypes.DeathsCountSession:
                case eAchievementTypes.DefeatCountPersistent:
                    entry.Arguments.Add(reader
                        .ReadInt());
                    break;
                // Reads two ints. A bare V token in the title quotes the second one, because
                // ResolveVariable falls back to the last argument.
                case eAchievementTypes.DrinkCountSession:
                    entry.Arguments.Add(reader
                        .ReadInt());
                    entry.Arguments.Add(reader
                        .ReadInt());
                    break;
                case eAchievementTypes.Party:
                    entry.Arguments.Add(reader
                        .ReadEnum<HeroClasses.eRaces>());
                    break;
                // ConcealedEvaded has no case of its own, so it lands here and reads one string.
                default:
                    entry.Arguments.Add(reader.ReadString());
                    break;
            }

            entry.HeroClass = reader
                .ReadEnum<HeroClasses.eHeroesClasses>();
            entry.Description = GameSettings.ReadLocalizedString(reader);
            entry.Title = GameSettings.ReadLocalizedString(reader);
            // Only the title is token-replaced; the description is stored as read. Example: a
            // DefeatCountPersistent title "Beat *V1* foes" with argument 50 becomes "Beat 50
            // foes".
            DataLoader.ReplaceTokens(ref entry.Title, entry, ResolveVariable);
            achievements.Add(entry);
        }
    }

    /// <summary>
    /// Handles only names that start with V, which ReplaceTokens passes in uppercase. Any other
    /// name leaves result untouched, so the default set by ReplaceTokens stands. A bare V picks the
    /// last argument, and the picked argument is unboxed as int.
    /// </summary>
    public static void ResolveVariable(string variable, ref string result, object context)
    {
        if (variable.StartsWith(ValuePrefix))
        {
            AchievementEntry entry = (AchievementEntry)context;
            if (entry == null)
            {
                return;
            }

            if (variable.Length > 1)
            {
                // The number is 1-based: V1 means Arguments[0] and V2 means Arguments[1].
                int argNumber = int.Parse(variable.Substring(1));
                result = ((int)entry
                    .Arguments[argNumber - 1]).ToString();
            }
            else
            {
                result = ((int)entry.Arguments.Last<object>())
                    .ToString();
            }
        }
    }
}
