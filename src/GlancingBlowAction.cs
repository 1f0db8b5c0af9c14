/*
 * A combat action with empty before-resolve, after-resolve and reset hooks, reporting a constant
 * damage modifier of -0.75.
 */
using UnityEngine;


public class GlancingBlowAction : CombatAction {
	
	public GlancingBlowAction() : base() {
	}
	
	private static float damageFixFactor = -0.75f;
	
	protected override void OnBeforeResolve() {
	}
	
	protected override void OnAfterResolve() {
	}
	
	protected override void OnReset() {
	}
	
	public override float GetDamageModifier() {
		return damageFixFactor;
	}
}
