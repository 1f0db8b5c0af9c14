/// <summary>
/// Pairs a hero attribute with its value, kept as text.
/// </summary>
public class HeroAttributeValue
{
    public eHeroAttributes Attribute;

    public string Value;

    public HeroAttributeValue(eHeroAttributes attribute,
        string value)
    {
        Attribute = attribute;
        Value = value;
    }
}
