/// <summary>
/// Describes how an effect is shown and heard: an impact visual and sound, an optional projectile
/// visual and sound, and a distance value. The defaults are a blunt impact, no projectile, no
/// sounds and a distance of -1.
/// </summary>
public class EffectDefinition
{
    public EffectCatalog.eEffectTypesImpact ImpactType;

    public EffectCatalog.eEffectTypesProjectile ProjectileType;

    public EffectCatalog.eEffectSounds ImpactSound;

    public EffectCatalog.eEffectSounds ProjectileSound;

    public float Distance;

    public EffectDefinition()
    {
        ImpactType = EffectCatalog.eEffectTypesImpact.Blunt;
        ProjectileType = EffectCatalog.eEffectTypesProjectile.None;
        ImpactSound = EffectCatalog.eEffectSounds.None;
        ProjectileSound = EffectCatalog.eEffectSounds.None;
        Distance = -1f;
    }

    /// <summary>
    /// The parameter order differs from the field order: the impact sound comes second, before the
    /// projectile type, and only the impact pair is required.
    /// </summary>
    public EffectDefinition(
        EffectCatalog.eEffectTypesImpact impactType,
        EffectCatalog.eEffectSounds impactSound,
        EffectCatalog.eEffectTypesProjectile projectileType = EffectCatalog.eEffectTypesProjectile.None,
        EffectCatalog.eEffectSounds projectileSound = EffectCatalog.eEffectSounds.None,
        float distance = -1)
    {
        ImpactType = impactType;
        ProjectileType = projectileType;
        ImpactSound = impactSound;
        ProjectileSound = projectileSound;
        Distance = distance;
    }

    /// <summary>
    /// Sets a visual and its sound in one call; SetProjectile does the same for the projectile
    /// pair.
    /// </summary>
    public void SetImpact(EffectCatalog
            .eEffectTypesImpact type,
        EffectCatalog.eEffectSounds sound)
    {
        ImpactType = type;
        ImpactSound = sound;
    }

    public void SetProjectile(EffectCatalog
            .eEffectTypesProjectile type,
        EffectCatalog.eEffectSounds sound)
    {
        ProjectileType = type;
        ProjectileSound = sound;
    }
}
