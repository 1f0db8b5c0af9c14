/*
 * Plays one battle action through a phase machine driven by UpdateAction. Begin starts the wind-up
 * timer, and Resolve runs the AttackResolver once it expires. Hits then waits for every
 * BehaviorDamage to finish, and Dying plays one death animation at a time before returning to Idle
 * or ticking the turn end. Each ActionResult is collected in m_Results until Flush passes the list
 * to the active save and starts a new one. WriteState and ReadState carry whether the action had
 * already resolved, so a resumed battle replays only its deaths and turn end instead of hitting
 * again.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Extensions;

/// <summary>
/// Plays one battle action: the attacker's move, its resolution (AttackResolver), the hits, the deaths and, after an
/// enemy's action, the end of the turn. The results wait for Flush, which hands them to the save data.
/// </summary>
public class Action : MonoBehaviour {
	/// <summary>
	/// Idle means free for a new action. IsBusy reports any other phase.
	/// </summary>
	private enum ePhase { Idle, WindUp, Hits, Dying }

	private const float c_WindUp = 0.8f;

	private BattleLogic m_Battle;
	private BattleGUI m_GUI;
	private PixelEffect m_Effect;
	private Timer m_Timer;
	private ePhase m_Phase;
	private Character m_Attacker;
	private List<Character> m_Targets;
	private AttackResolver m_Resolver;
	/// <summary>
	/// Set when the hits were applied, or skipped on resume. WriteState saves it only while a phase
	/// is running.
	/// </summary>
	private bool m_Resolved;
	/// <summary>
	/// Only an enemy's action ends the turn. EndTurn runs after its deaths are shown.
	/// </summary>
	private bool m_TurnEnd;
	/// <summary>
	/// Set by ReadState when a save caught the action after resolution, and consumed by the next
	/// Begin.
	/// </summary>
	private bool m_Skip;
	private List<BehaviorDamage> m_Hits = new List<BehaviorDamage>();
	private List<Character> m_Dying = new List<Character>();
	private List<ActionResult> m_Results = new List<ActionResult>();

	public void Initialize(BattleLogic battle, BattleGUI gui, PrefabManager prefabs) {
		m_Battle = battle;
		m_GUI = gui;
		// The effect object is spawned once and kept across Initialize calls.
		if (!m_Effect) m_Effect = PrefabManager.SpawnPrefab(prefabs.v_Prefab_Effect).GetComponent<PixelEffect>();
		m_Timer = new Timer(Timer.eTimerModes.Once, c_WindUp);
		m_Phase = ePhase.Idle;
		m_Skip = false;
		gui.v_LogScreen.Initialize(this);
	}

	public void PlayAttack(Character attacker, List<Character> targets, AttackResolver r, bool confused) {
		if (!Begin(attacker)) return;
		m_Targets = targets;
		m_Resolver = r;
		string text = confused ? attacker.GetCharacterName() + " " + this.Translate(ET.MessageBattleConfused) + " " : "";
		// Without a resolver or targets only the message is shown, and Resolve records no result.
		if (r != null && targets != null) {
			string names = "";
			foreach (Character c in targets) names += (names == "" ? "" : ", ") + c.GetCharacterName();
			if (attacker.IsHero())
				text += this.Translate(ET.MessageActionSkill_1_BeforeSource) + attacker.GetCharacterName() + this.Translate(ET.MessageActionSkill_2_BetweenSourceAndSkill)
					+ r.GetSourceName() + this.Translate(ET.MessageActionSkill_3_BetweenSkillAndTarget) + names + this.Translate(ET.MessageActionSkill_4_AfterTarget);
			else
				text += this.Translate(ET.MessageActionAttack_1_BeforeSource) + r.GetSourceName() + this.Translate(ET.MessageActionAttack_2_BetweenSourceAndTarget)
					+ names + this.Translate(ET.MessageActionAttack_3_AfterTarget);
			bool magical = r.GetSourceDamageType() == eDamageTypes.Magical;
			m_GUI.v_LogScreen.Add(attacker.GetCharacterName() + (attacker.IsHero() ? " " + this.Translate(ET.Logscreen_Used) + " " + r.GetSourceName() : "") + " ("
				+ this.Translate(!r.SourceCanAttack() ? ET.Logscreen_TypeDefensive : magical ? ET.Logscreen_TypeMagical : ET.Logscreen_TypePhysical) + ")");
			BehaviorAnimation a = attacker.GetComponent<BehaviorAnimation>();
			if (a) a.Play(!r.SourceCanAttack() ? BehaviorAnimation.eAnimations.OncePray : magical ? BehaviorAnimation.eAnimations.OnceMagic : BehaviorAnimation.eAnimations.OnceMelee, 1, c_WindUp);
		}
		m_GUI.ShowMessage(text);
	}

	/// <summary>A stunned attacker loses its action: only the message is shown.</summary>
	public void PlayStunned(Character attacker) {
		if (!Begin(attacker)) return;
		string text = attacker.GetCharacterName() + " " + this.Translate(ET.MessageBattleStunned);
		m_GUI.ShowMessage(text);
		m_GUI.v_LogScreen.Add(text);
	}

	public void UpdateAction() {
		switch (m_Phase) {
		case ePhase.WindUp:
			if (m_Timer.IsInactive()) Resolve();
			break;
		case ePhase.Hits:
			bool busy = false;
			foreach (BehaviorDamage d in m_Hits) {
				d.UpdateHits();
				if (d.NeedsRefresh) {
					d.NeedsRefresh = false;
					m_GUI.RefreshCharacters();
				}
				busy |= d.IsBusy();
			}
			if (!busy) m_Phase = ePhase.Dying;
			break;
		case ePhase.Dying:
			DeathAnimation death = m_GUI.v_DeathAnimation;
			death.UpdateDeath();
			if (!death.IsInactive()) break;
			if (m_Dying.Count > 0) {
				death.StartDeath(m_Dying[0]);
				m_Dying.RemoveAt(0);
			}
			else if (m_TurnEnd)
				EndTurn();
			else
				m_Phase = ePhase.Idle;
			break;
		}
	}

	public bool IsBusy() {
		return m_Phase != ePhase.Idle;
	}

	public void Flush() {
		ElementCalculator.PlayerInventory.RecordBattleResult(m_Results);
		m_Results = new List<ActionResult>();
	}

	/// <summary>Whether the playing action was resolved already (a resume must not hit twice; its results go to the save data first) and whether its turn end is still due.</summary>
	public void WriteState(BattleWriter w) {
		Flush();
		// True only when an action is mid-play and already resolved.
		w.Write(m_Phase != ePhase.Idle && m_Resolved);
		w.Write(m_TurnEnd);
	}

	public void ReadState(DataReader r) {
		// Honoured only when the restored battle state is ACTION.
		m_Skip = r.ReadBool() && m_GUI.CurrentState() == BattleGUI.BattleState.ACTION;
		m_TurnEnd = r.ReadBool();
	}

	/// <summary>False for the replay of an action that a save caught after its resolution: that one only finishes its turn.</summary>
	private bool Begin(Character attacker) {
		m_Attacker = attacker;
		m_Targets = null;
		m_Resolver = null;
		m_Hits.Clear();
		m_Dying.Clear();
		// A skipped action counts as resolved, so saving it again keeps the flag.
		m_Resolved = m_Skip;
		if (m_Skip) {
			m_Skip = false;
			// Jumps straight to Dying. Because m_Dying was just cleared, the next updates end the
			// turn if m_TurnEnd was restored, and otherwise return to Idle.
			m_Phase = ePhase.Dying;
			return false;
		}
		m_TurnEnd = !attacker.IsHero();
		m_Phase = ePhase.WindUp;
		m_Timer.Start();
		return true;
	}

	private void Resolve() {
		m_Resolved = true;
		m_Phase = ePhase.Hits;
		// m_Resolved is set before this exit, so an action without a resolver still counts as
		// done.
		if (m_Resolver == null || m_Targets == null) return;
		ActionResult result = m_Resolver.ResolveAttack(m_Attacker, m_Targets);
		m_Results.Add(result);
		foreach (HitResult hit in result.resultCharacterList) {
			Character c = hit.resultCharacter;
			BehaviorDamage d = c.GetComponent<BehaviorDamage>();
			d.ShowHit(hit, m_Effect);
			m_Hits.Add(d);
			// A negative damageReceived is a heal: -12 shows as +12.
			string line = c.GetCharacterName() + ": " + (hit.OutcomeMode != HitResult.eOutcomeModes.Success ? this.Translate(ET.ActionFailed)
				: hit.damageReceived > 0 ? "-" + hit.damageReceived : "+" + (-hit.damageReceived));
			if (hit.elementRelations != eElementRelations.Neutral)
				line += " " + this.Translate(ET.ElementRelation_Strong + (int)hit.elementRelations - 1);
			m_GUI.v_LogScreen.Add(line);
			LogStatus(c, ET.Logscreen_StatusInflicted, hit.statusIsInflicted);
			LogStatus(c, ET.Logscreen_StatusImmune, hit.statusIsImmuned);
			// "Name text Status|Duration Status|Duration|!" becomes "Name text Status (Duration) Status (Duration)!".
			if (!string.IsNullOrEmpty(hit.message))
				m_GUI.ShowMessage(Regex.Replace(hit.message.Replace("|!", "!"), @"\|(\d+)", " ($1)").Replace("|", ""));
			if (hit.Killed) Killed(c);
		}
		// A swap needs exactly two targets, both enemies and both alive. The range comes from the
		// item, or else from the enemy.
		CharacterEnemy a = m_Targets.Count == 2 ? m_Targets[0] as CharacterEnemy : null, b = a ? m_Targets[1] as CharacterEnemy : null;
		if (b && a.IsAlive() && b.IsAlive() && (m_Resolver.GetItem() != null ? m_Resolver.GetItem().GetRange() : m_Resolver.GetEnemy().Range) == TargetRange.BODYSWAP)
			m_GUI.RequestSwap(a, b);
	}

	private void LogStatus(Character c, ET key, List<eStatusEffects> effects) {
		if (effects.Count == 0) return;
		string line = c.GetCharacterName() + " " + this.Translate(key) + ":";
		foreach (eStatusEffects e in effects) line += " " + StatusEffectLookup.StatusEffectToString(e);
		m_GUI.v_LogScreen.Add(line);
	}

	private void Killed(Character c) {
		m_Dying.Add(c);
		m_GUI.v_LogScreen.Add(c.GetCharacterName() + " " + this.Translate(ET.LogTargetWasKilled));
	}

	/// <summary>After an enemy's action the statuses of all fighters tick; those who die of it are recorded with the status as the cause.</summary>
	private void EndTurn() {
		m_TurnEnd = false;
		List<Character> living = m_Battle.GetAllLivingCharacters();
		eStatusEffects[] causes = new eStatusEffects[living.Count];
		// Causes are taken before the tick. A fighter with no damage-over-time status gets the
		// enum's default value.
		for (int i = 0; i < living.Count; i++) causes[i] = System.Array.Find(Character.DamageOverTime, living[i].HasStatus);
		m_Battle.ApplyTurnEndEffects();
		ActionResult result = new ActionResult(null);
		for (int i = 0; i < living.Count; i++) {
			// Only fighters alive before the tick and dead after it are recorded here.
			if (living[i].IsAlive()) continue;
			HitResult hit = new HitResult(living[i]);
			hit.Killed = true;
			hit.Cause = causes[i];
			result.resultCharacterList.Add(hit);
			Killed(living[i]);
		}
		// A turn with no such deaths adds no empty result.
		if (result.resultCharacterList.Count > 0) m_Results.Add(result);
		m_GUI.v_LogScreen.NewTurn();
	}
}
