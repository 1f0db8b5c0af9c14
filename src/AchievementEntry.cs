/*
 * One achievement record as filled in by AchievementDatabase.Load, with its type-dependent
 * arguments in an untyped list and a text key built from its id and name.
 */
using System.Collections.Generic;
using Extensions;

public class AchievementEntry
{
    public int Id;

    public string Name;

    public AchievementDatabase.eAchievementTypes AchievementType;

    public List<object> Arguments;

    public HeroClasses.eHeroesClasses HeroClass;

    public string Description;

    public string Title;

    public AchievementEntry()
    {
        Arguments = new List<object>();
    }

    /// <summary>
    /// Zero-pads the id to three digits before the name: id 7 gives "007_Name", 42 gives "042_Name"
    /// and 150 gives "150_Name". Ids of 1000 or more get no padding.
    /// </summary>
    public string GetKey()
    {
        string text = string.Empty;
        if (Id < 10)
        {
            text += "0";
        }

        if (Id < 100)
        {
            text += "0";
        }

        text = text + Id + "_" + Name;
        return text;
    }
}
