/*
 * Loads every game data table from Unity Resources text assets; each table is read through a
 * DataReader by its own load method, and a static flag stops a second load. LoadAll fixes the
 * order, loading NameFormatter and Characters before AchievementDatabase, whose loader resolves
 * dungeon and NPC name tokens in titles through them. ReplaceTokens is the shared token expander:
 * callers pass it a context object and an optional resolver for names it doesn't handle itself.
 */
using Extensions;
using UnityEngine;

public static class DataLoader
{
    /// <summary>
    /// The reader is disposed as soon as the action returns, so an action must finish all of its
    /// reading inside the call.
    /// </summary>
    public delegate void ReaderAction(DataReader reader);
    /// <summary>
    /// result arrives holding the default value, so a resolver that doesn't recognise variable can
    /// simply leave it alone.
    /// </summary>
    public delegate void TokenResolver(string variable, ref string result, object context);

    /// <summary>
    /// Set only after every table has loaded. If a load throws, the flag stays false and the next
    /// LoadAll starts again from the first table.
    /// </summary>
    private static bool isLoaded;

    private static readonly string DungeonPrefix = "D";

    private static readonly string NpcPrefix = "N";

    public static void LoadAll()
    {
        if (!isLoaded)
        {
            StatusEffectFormatter.Initialize();
            LoadResource("Data02",
                new ReaderAction(
                    NameFormatter.Load));
            LoadResource("Data08",
                new ReaderAction(Characters.Load));
            LoadResource("Data18",
                new ReaderAction(
                    AchievementDatabase.Load));
            GameSettings.Initialize();
            LoadResource("Data01",
                new ReaderAction(HeroClasses.Load));
            LoadResource("Data03",
                new ReaderAction(TreasureTable.Load));
            LoadResource("Data04",
                new ReaderAction(ItemTable.Load));
            LoadResource("Data05",
                new ReaderAction(RollerFactory.Load));
            LoadResource("Data06",
                new ReaderAction(GameBalance.Load));
            LoadResource("Data07",
                new ReaderAction(Factions.Load));
            LoadResource("Data09",
                new ReaderAction(GameEvents.LoadEvents));
            LoadResource("Data10",
                new ReaderAction(ActiveItemCatalog.Load));
            LoadResource("Data11",
                new ReaderAction(PassiveCatalog.Load));
            LoadResource("Data12",
                new ReaderAction(ItemModifiers.LoadFirstSet));
            LoadResource("Data13",
                new ReaderAction(ItemModifiers.LoadSecondSet));
            LoadResource("Data14",
                new ReaderAction(ItemModifiers.LoadThirdSet));
            LoadResource("Data15",
                new ReaderAction(ItemModifiers.LoadFourthSet));
            LoadResource("Data16",
                new ReaderAction(SkillTable.Load));
            LoadResource("Data17",
                new ReaderAction(StatusEffectLookup.Load));
            // Frees assets that are no longer referenced, such as the text assets just read.
            Resources.UnloadUnusedAssets();
            isLoaded = true;
        }
    }

    public static bool IsLoaded()
    {
        return isLoaded;
    }

    /// <summary>
    /// Clears only the flag. The tables keep their data until the next LoadAll reloads them.
    /// </summary>
    public static void ResetLoaded()
    {
        isLoaded = false;
    }

    private static void LoadResource(string fileName,
        ReaderAction readerAction)
    {
        // The path is relative to a Resources folder. A missing or non-text asset makes the as
        // cast yield null, and the bytes access then throws.
        TextAsset textAsset = Resources.Load("Data/" + fileName) as TextAsset;
        using (var reader = new DataReader(textAsset.bytes))
        {
            readerAction(reader);
        }
    }

    /// <summary>
    /// Replaces each "*NAME*" token with a value. "*D[x]*" becomes a dungeon name and "*N[x]*" an
    /// NPC name; anything else is left to the resolver, or becomes "#Unknown Var!" if it gives
    /// nothing. A lone "*" with no closing partner turns into "#". Both rules let the loop end.
    /// </summary>
    public static void ReplaceTokens(ref string text,
        object context, TokenResolver resolver)
    {
        while (text.Contains("*"))
        {
            string value = string.Empty;
            int start = text.IndexOf("*");
            // Everything after the first star, used here only to check whether a closing star
            // exists.
            string variable = text.Substring(start + 1);
            if (!variable.Contains("*"))
            {
                // Example: "50*off" has no closing star, so that star becomes "#", giving
                // "50#off".
                text =
                    text.ReplaceSubstring(start, 1, "#");
            }
            else
            {
                variable = variable.Substring(0, variable.IndexOf("*"));
                // Uppercasing makes prefixes and resolver names match whatever the case: "*v1*" is
                // seen as "V1".
                variable = variable.ToUpper();
                // The fallback holds no "*", so it cannot pair with the star of a later token.
                value = "#Unknown Var!";
                if (variable.StartsWith(DungeonPrefix))
                {
                    // Takes what follows the first "[" and strips "]", so "D[X]" gives "X". With
                    // no "[", IndexOf returns -1 and the whole name, prefix included, is used.
                    string id = variable.Substring(variable.IndexOf("[") + 1).Replace("]", string.Empty);
                    NameFormatter.eDungeons dungeon =
                        MathUtil.ParseEnum<
                            NameFormatter
                            .eDungeons>
                            (id);
                    value = NameFormatter.GetDungeonName(dungeon);
                }

                // Checked separately from the dungeon branch; a name that starts with D can't also
                // start with N, so at most one of the two branches sets value.
                if (variable.StartsWith(NpcPrefix))
                {
                    string id2 = variable.Substring(variable.IndexOf("[") + 1).Replace("]", string.Empty);
                    Characters.NpcKind npc =
                        MathUtil.ParseEnum<Characters
                            .NpcKind>(id2);
                    value = Characters.GetNPC(npc).DisplayName;
                }

                // Runs after the built-in prefixes, so a resolver also sees their result and may
                // overwrite it.
                if (resolver != null)
                {
                    resolver(variable, ref value, context);
                }

                // Replaces the opening star, the name and the closing star. For "*D[X]*", start is
                // the first star and the span is 4 + 2 = 6 characters.
                text = text.ReplaceSubstring(start,
                    variable.Length +
                    2, value);
            }
        }
    }
}
