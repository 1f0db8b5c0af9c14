/// <summary>A status effect an action may inflict, with its chance (0..1).</summary>
public class StatusEffectInstance {
	public eStatusEffects effectType;
	public float chance;

	public StatusEffectInstance(eStatusEffects effect, float chance) {
		effectType = effect;
		this.chance = chance;
	}

	public bool IsValid() { return effectType != eStatusEffects.None && chance > 0f; }
	public bool ac214d15267b54b0f8358d0379cc05403() { return IsValid(); }
}
