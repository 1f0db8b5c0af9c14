/// <summary>
/// Holds this item's StatusEffectInstance list, built in Initialize along with a WeaponController
/// bound to this item, and returned unchanged by GetWeapons.
/// </summary>
public class ItemActiveWeapon : ItemActive {
	public bool X_SYSTEM_ID_5168;
	protected System.Collections.Generic.List<StatusEffectInstance> Weapons;
	public ItemActiveWeapon() {
	}
	protected override void Initialize() {
		Weapons = new System.Collections.Generic.List<StatusEffectInstance>();
		// The list gets at most this one entry, and only when the first check fails and the second
		// passes; otherwise it stays empty.
		if (!a3a9b4ea146c04b95bca7cacc3ece6b28() && d180483fe3db741b99456cc9acb508b7b.cf608558062474808ae9e16621e35115e.ea2ba123de63c467395b3c81a6740b362.ac214d15267b54b0f8358d0379cc05403()) {
			Weapons.Add(d180483fe3db741b99456cc9acb508b7b.cf608558062474808ae9e16621e35115e.ea2ba123de63c467395b3c81a6740b362);
		}
		c3afc63220e6e452e91a8800d2ad480ce = new WeaponController(this);
	}
	public override System.Collections.Generic.List<StatusEffectInstance> GetWeapons() {
		// Returns the field itself, not a copy, so callers' edits change this item's list; it is
		// null until Initialize runs.
		return Weapons;
	}
}
