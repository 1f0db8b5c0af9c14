/// <summary>
/// Groups the three enums that an EffectDefinition draws on: impact visuals, projectile visuals and
/// effect sounds. Each enum starts at None = 0 and ends with a COUNT entry.
/// </summary>
public class EffectCatalog
{
    /// <summary>
    /// Values run consecutively from None = 0, so COUNT (43) equals the number of members before
    /// it. The parameterless EffectDefinition constructor defaults to Blunt (8).
    /// </summary>
    public enum eEffectTypesImpact
    {
        None = 0,
        Acidplosion = 1,
        AcidRain = 2,
        AntiDebuff = 3,
        Bite = 4,
        Blaze = 5,
        Blessing = 6,
        Blood = 7,
        Blunt = 8,
        BoozeUp = 9,
        Cut = 10,
        DeathStrike = 11,
        DemonFace = 12,
        Earthquake = 13,
        Enrage = 14,
        Explosion = 15,
        GiantMortar = 16,
        GriffonAttack = 17,
        GroundClaw = 18,
        Heal = 19,
        IceboltExplosion = 20,
        IceNova = 21,
        IceStrike = 22,
        LeviathanAttack = 23,
        LightningStrike = 24,
        MagicExplosion = 25,
        MagicMissileExplosion = 26,
        MagShieldUp = 27,
        Nyan = 28,
        PhoenixAttack = 29,
        Pierce = 30,
        RockDrop = 31,
        ShadowBeam = 32,
        ShadowboltExplosion = 33,
        ShieldUp = 34,
        SmallHeal = 35,
        Smother = 36,
        Sonic = 37,
        Sparks = 38,
        ThunderboltExplosion = 39,
        WhiteShield = 40,
        WyrmAttack = 41,
        Zombieattack = 42,
        /// <summary>
        /// COUNT is not an effect; it marks one past the last real value.
        /// </summary>
        COUNT = 43
    }

    /// <summary>
    /// None (0) is the projectile that both EffectDefinition constructors use unless given another.
    /// </summary>
    public enum eEffectTypesProjectile
    {
        None = 0,
        Arrow = 1,
        Blaze = 2,
        BloodDagger = 3,
        BlueBalls = 4,
        Bolt = 5,
        Cannonball = 6,
        Dexter = 7,
        FireballFlying = 8,
        Flask = 9,
        FlyCat = 10,
        GreenBeam = 11,
        IceboltFlying = 12,
        MagicMissile = 13,
        Music = 14,
        Parrot = 15,
        RedBeam = 16,
        ShadowboltFlying = 17,
        Soul = 18,
        Thunderbolt = 19,
        COUNT = 20
    }

    /// <summary>
    /// Used for both impact and projectile sounds. Names repeat across the enums with different
    /// numbers: Blaze is 5 as an impact but 2 as a projectile, and Pierce is 30 as an impact but 27
    /// as a sound. Converting between the enums by number therefore doesn't keep the name.
    /// </summary>
    public enum eEffectSounds
    {
        None = 0,
        AcidRain = 1,
        Arrow = 2,
        Beam_1 = 3,
        Blunt = 4,
        Bolt = 5,
        Clamp_1 = 6,
        Cleave_1 = 7,
        Cut = 8,
        Doublecut_1 = 9,
        Electrocute = 10,
        EnemyAttack_1 = 11,
        EnemyAttack_2 = 12,
        EnemyDies = 13,
        EnemyGetDamage = 14,
        Fail = 15,
        FlapFlap = 16,
        GriffonAttack = 17,
        Heal = 18,
        HeroDeath = 19,
        HeroDies = 20,
        HeroGetDamage = 21,
        HeroRevival = 22,
        LeviathanAttack = 23,
        LightningStrike = 24,
        Nyan = 25,
        PhoenixAttack = 26,
        Pierce = 27,
        Powerdrill = 28,
        Smother = 29,
        SpellExplosion_1 = 30,
        SpellExplosion_2 = 31,
        SpellFly_1 = 32,
        SpellFly_2 = 33,
        SpellFly_3 = 34,
        SpellFly_4 = 35,
        Sting = 36,
        Wail = 37,
        WyrmAttack = 38,
        COUNT = 39
    }
}
