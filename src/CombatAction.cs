/// <summary>Base of an action modifier: resolve hooks and a damage modifier.</summary>
public abstract class CombatAction {
	protected abstract void OnBeforeResolve();
	protected abstract void OnAfterResolve();
	protected abstract void OnReset();
	public abstract float GetDamageModifier();
}
