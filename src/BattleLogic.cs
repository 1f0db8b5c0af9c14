using UnityEngine;
using System;
using System.Collections.Generic;
using Extensions;

public class BattleLogic : ScreenBase {

	private const int MAXBATTLEENEMIES = 3;

	public Action v_Action;

	public BattleGUI v_BattleGUI;
	public CharacterEnemy[] Enemies;
	public bool X_SYSTEM_ID_7095;

	//variables
	private TargetSelector targetSelector;
	private BattleGUI.BattleState resumeState;
	public CharacterEnemy SelectedEnemy;

	// ***these are used, but they are always overwritten in InitializeScreen()***
	private BattleLogic.TurnSide turnSide = BattleLogic.TurnSide.Hero;
	private bool lastAttackerConfused = false;

	private Character lastAttacker;
	private List<Character> lastDefenders;
	private AttackResolver lastResolver;

	public override void WriteState (BattleWriter p_saveLoad) {
		// Nothing is written when the first hero is missing or the GUI has no state yet, so a save
		// taken before the screen is set up carries no battle block.
		if (!Heroes[0] || CurrentState () == BattleGUI.BattleState.NONE) return;

		// Field order here is the save format: turn side, confused flag, GUI state, heroes, enemy
		// slots, target selector, log screen, then the in-flight action. InitWithSaveData reads in
		// exactly this order, so any change must be made on both sides together.
		p_saveLoad.Write (turnSide);
		p_saveLoad.Write (lastAttackerConfused);
		p_saveLoad.Write (CurrentState ());

		for (int i = 0; i < Heroes.Length; i++)  {
			Heroes[i].WriteState (p_saveLoad);
		}

		for (int i = 0; i < Enemies.Length; i++) {
			// Each enemy slot is written as a presence flag followed by its state, keeping empty
			// slots in place so indices survive the round trip.
			if (p_saveLoad.WriteHasValue (Enemies[i]))
				Enemies[i].WriteState (p_saveLoad);
		}

		targetSelector.WriteState (p_saveLoad, GetLivingEnemies ());
		v_BattleGUI.v_LogScreen.WriteState (p_saveLoad);

		// The attacker, resolver and defenders are only stored while an action is playing; they
		// are what ResumeCurrentAction needs to replay that action after loading.
		if (CurrentState () == BattleGUI.BattleState.ACTION) {
			p_saveLoad.Write (lastAttacker.IsHero ());
			if (lastAttacker.IsHero ()) {
				CharacterHero ch = (CharacterHero)lastAttacker;
				p_saveLoad.Write (ch.Index);
				if (p_saveLoad.WriteHasValue (lastResolver))
					p_saveLoad.Write (ch.IndexOfItem (lastResolver.GetItem ()));
			}
			else {
				CharacterEnemy ch = (CharacterEnemy)lastAttacker;
				// Enemies are saved by slot index, so the slot layout must be the same at load
				// time; StartNewRound compacts slots only before a new action begins.
				p_saveLoad.Write (IndexOfEnemy (ch));
				if (p_saveLoad.WriteHasValue (lastResolver))
					p_saveLoad.Write (ch.IndexOfSkill (lastResolver.GetEnemy ()));
			}
			if (p_saveLoad.WriteHasValue (lastDefenders)) {
				p_saveLoad.Write (lastDefenders.Count);
				for (int i = 0; i < lastDefenders.Count; i++) {
					p_saveLoad.Write ( lastDefenders [i].IsHero () );
					if ( lastDefenders [i].IsHero () ) 
						p_saveLoad.Write ( ( (CharacterHero)lastDefenders [i] ).Index );
					else
						p_saveLoad.Write ( IndexOfEnemy((CharacterEnemy)lastDefenders [i] ) );
				} //end for
			} //end if
		} //end if

	} //end WriteState



	//--- CONSTRUCTORS -------------------------------------------------
	protected override void InitializeScreen () {
		targetSelector = new TargetSelector ();
		this.PrepareScreen ();

		bool b = this.saveReader != null;

		if (b) {
			this.InitWithSaveData(this.saveReader);
		}
		else {
			this.InitWithoutSaveData();
		}

		ScreenBase.Audio.Reset ();
		// OnBattleStarted runs only for a new battle, not when a save is resumed.
		if (!b)
			GameSettings.OnBattleStarted ();
	} //end InitializeScreen


	/// <summary>Fills Enemies from the current drop table, then initializes BattleLogic.</summary>
	private void InitWithoutSaveData () {

		Enemies = new CharacterEnemy[ MAXBATTLEENEMIES ];
		for ( int i = 0; i < MAXBATTLEENEMIES; i++ ) Enemies [i] = null;

		DropTable dropTable = ElementCalculator.GetDropTable();
		for ( int i = 0; i < Enemies.Length; i++ ) {
			if ( dropTable.Enemies[i] != SpawnID.None )
				Enemies [i] = ElementCalculator.CreateEnemy (dropTable.Enemies [i]);
		} //end

		// Set to Enemy so that RunCombat, which flips the side when the last attacker was not
		// confused, hands the first turn to the heroes.
		turnSide = TurnSide.Enemy;
		lastAttackerConfused = false;
		// A fresh battle adds one turn-history entry; a loaded battle does not, so resuming never
		// counts the battle twice.
		ElementCalculator.PlayerInventory.TurnHistory.Add (0);

		v_BattleGUI.Initialize ();
		v_Action.Initialize (this, v_BattleGUI, v_PrefabManager);
		v_BattleGUI.SetState (BattleGUI.BattleState.STARTTURN, true);
	} //end InitWithoutSaveData


	private void InitWithSaveData (DataReader p_saveLoad) {
		turnSide = p_saveLoad.ReadEnum<TurnSide> ();
		lastAttackerConfused = p_saveLoad.ReadBool ();
		BattleGUI.BattleState tmpcurscreen = p_saveLoad.ReadEnum<BattleGUI.BattleState> ();
		int i;

		for (i = 0; i < Heroes.Length; i++)  {
			Heroes[i].ReadState (p_saveLoad);
		}

		Enemies = new CharacterEnemy[ MAXBATTLEENEMIES ];
		for ( i = 0; i < Enemies.Length; i++ ) {
			Enemies [i] = null;
			// Mirrors WriteState: a true flag means an enemy follows in this slot, false leaves
			// the slot null.
			if ( p_saveLoad.ReadBool () ) Enemies [i] = ElementCalculator.CreateEnemy (p_saveLoad);
		}

		targetSelector.ReadState (p_saveLoad, GetLivingEnemies ());

		v_BattleGUI.Initialize ();
		v_Action.Initialize (this, v_BattleGUI, v_PrefabManager);

		// The saved state is applied here so CurrentState() reports it while the action block
		// below is read; it is reset to NONE at the end.
		v_BattleGUI.SetState (tmpcurscreen, true);
		// Must follow the GUI state and the enemy slots, matching the write order.
		v_BattleGUI.v_LogScreen.ReadState (p_saveLoad);

		lastAttacker = null;
		lastDefenders = null;
		lastResolver = null;
		if (CurrentState () == BattleGUI.BattleState.ACTION) {
			if (p_saveLoad.ReadBool ()) {
				lastAttacker = Heroes[p_saveLoad.ReadInt ()];
				if (p_saveLoad.ReadBool ())
					lastResolver = ((CharacterHero)lastAttacker).GetItem (p_saveLoad.ReadInt ()).GetResolver ();
			}
			else {
				lastAttacker = Enemies[p_saveLoad.ReadInt ()];
				if (p_saveLoad.ReadBool ())
					lastResolver = ((CharacterEnemy)lastAttacker).GetSkill (p_saveLoad.ReadInt ()).GetResolver ();
			}
			if (p_saveLoad.ReadBool ()) {
				lastDefenders = new List<Character> ();
				int max = p_saveLoad.ReadInt ();
				for (int i2 = 0; i2 < max; i2++) {
					// Each defender is a side flag then an index: a party index for heroes, an
					// enemy slot index for enemies.
					if (p_saveLoad.ReadBool ())
						lastDefenders.Add (Heroes[p_saveLoad.ReadInt ()]);
					else
						lastDefenders.Add (Enemies[p_saveLoad.ReadInt ()]);
				} //end for
			} //end if
		} //end if

		// The restored state is kept aside and the GUI parked in NONE; ResumeCurrentAction later
		// re-enters it, replaying a saved ACTION through ExecuteCombat with resumed set
		// so it is not recorded and saved again.
		resumeState = CurrentState ();
		v_BattleGUI.SetState (BattleGUI.BattleState.NONE, true); //neither screen nor music player changes. it already updated in LogScreen.ReadState.
	} //end InitWithSaveData



	//--- PUBLIC FUNCTIONS ---------------------------------------------
	public void ResumeCurrentAction (){
		if (resumeState == BattleGUI.BattleState.ACTION) {
			this.ExecuteCombat (lastAttacker, lastDefenders, lastResolver, true);
		}
		else {
			v_BattleGUI.SetState (resumeState, true);
		};
	} //end ResumeCurrentAction


	private void SaveProgress () {
		v_Action.Flush ();
		GameSettings.Save ();
	} //end SaveProgress



	protected override void UpdateScreen () {
		if (MathUtil.pPause) return;
		v_BattleGUI.UpdateGUI ();

		if (CurrentState() == BattleGUI.BattleState.ACTION) {
			v_Action.UpdateAction ();

			//when can we start the next round?
			if ( !v_Action.IsBusy () ) {
				bool b = true;
				for (int i = 0; i < Heroes.Length; i++) {
					if ( Heroes[i] != null && Heroes[i].IsAlive () && Heroes[i].v_SpeechBubble.IsVisible () ) {
						b = false; break;
					}
				} //end for
				if ( b ) {
					StartNewRound ();
				} //end if
			} //end if
		} //end if

	} //end UpdateScreen



	public void NextTurn () {
		RunCombat ();
	} //end NextTurn
	public void RequestNextTurn () {
		RunCombat ();
	} //end RequestNextTurn

	//battle over
	public bool IsBattleOver () {
		return IsPartyDefeated () || AreEnemiesDefeated ();
	} //end IsBattleOver
	private bool IsPartyDefeated () {
		return DeterminePartyCount () == 0;
	}
	private bool AreEnemiesDefeated () {
		if (ElementCalculator.IsFreeEscapeBattle ()) {
			return HasWon ();
		}
		else {
			//check ANY enemy
			for (int i = 0; i < Enemies.Length; i++) 
			{
				if (Enemies[i] != null && Enemies[i].IsAlive ())
					return false;
			} //end for
		}

		return true;
	} //end AreEnemiesDefeated


	private void StartNewRound () {
		//Increment Skill timeouts
		foreach (CharacterHero h in Heroes) {
			// Skill timeouts advance once per round, for every hero, before defeat or victory is
			// checked.
			foreach (ItemActiveSkill ias in h.ActiveSkills) 
				ias.Tick (h);
		} //end foreach

		//formation changed -> commit changes
		v_BattleGUI.CommitFormation ();
		v_BattleGUI.RefreshCharacters ();

		//enemies killed -> nulify
		for (int i = 0; i < MAXBATTLEENEMIES; i++) {
			if (Enemies [i] != null && !Enemies [i].IsAlive ()) {
				Enemies [i] = null;
			}
		} //end for

		//did we lose?
		if (IsPartyDefeated ()) {
			SaveProgress ();
			v_BattleGUI.SetState (BattleGUI.BattleState.GAMEOVER, true);
			// On defeat progress is saved before the game-over state and the tier change.
			ElementCalculator.ApplyTier (SaveData.Tier.Low);
		} //end if
		else if (AreEnemiesDefeated ()) {
			//did we win? Saved once VICTORY is set: in ACTION the fallen defenders would be written as slot -1.
			StartVictoryLootScreen ();
			SaveProgress ();
		} //end if
		else {
			//push the enemies to the front
			bool changedenemyformation = false;
			// Moves each later enemy into the first empty slot ahead of it. Example: [null, A, B]
			// becomes [A, null, B] at i = 0, then [A, B, null] at i = 1.
			for (int i = 0; i < Enemies.Length; i++) {
				if (Enemies [i] == null) {
					for (int ii = i + 1; ii < MAXBATTLEENEMIES; ii++) {
						if (Enemies [ii] != null) {
							//found a character we can move up
							changedenemyformation = true;
							Enemies [i] = Enemies [ii];
							Enemies [ii] = null;
							break;
						} //end if
					} //end for
				} //end if
			} //end for
			if (changedenemyformation) {
				// In a free escape battle the new formation is applied at once and combat
				// continues; otherwise the FORMATIONCHANGE state is shown first.
				if (ElementCalculator.IsFreeEscapeBattle ()) {
					v_BattleGUI.UpdateFormation ();
					RunCombat ();
				} //end if
				else {
					v_BattleGUI.SetState (BattleGUI.BattleState.FORMATIONCHANGE, true);
				}
			} //end if
			else
				RunCombat ();
		}

	} //end StartNewRound

	private void StartVictoryLootScreen () {
		v_BattleGUI.v_Lootscreen.CreateLoot (LootScreen.LootType.Normal, ElementCalculator.GetDropTable ());
		v_BattleGUI.SetState (BattleGUI.BattleState.VICTORY, true);
	} //end StartVictoryLootScreen

	private void RunCombat () {
		//Determine the order of turns
		TurnSide turnOrder;
		// A confused attacker's turn does not pass the turn: the same side acts again. Otherwise
		// the side alternates from the one that last attacked.
		if ( lastAttackerConfused ) {
			turnOrder = turnSide;
		} //end if
		else if ( turnSide == TurnSide.Hero ) {
			turnOrder = TurnSide.Enemy;
		} else {
			turnOrder = TurnSide.Hero;
		} //end else

		if ( turnOrder == TurnSide.Hero ) {
			// The hero side begins by letting confused heroes act alone; the player gets COMMAND
			// only when none is left.
			PartyConfusedActions ();
		} //end if
		else { 
			EnemyBrain ();
		} //end else
	} //end RunCombat


	private void EnemyBrain () {
		//enemies act on their own
		CharacterEnemy curenemy = null;
		AttackResolver curaction = null;
		List<Character> curtarget = null;

		targetSelector.SelectAction (GetLivingHeroes () , GetLivingEnemies () , ref curenemy , ref curaction , ref curtarget );
		this.ExecuteCombat (curenemy, curtarget, curaction, false);
	} //end EnemyBrain


	private void PartyConfusedActions () {
		//a lone hero does not keep the taunt
		if (DeterminePartyCount () == 1) {
			// With one hero left its taunt flag is cleared.
			GetLivingHeroes ().GetFirst<CharacterHero> ().Taunting = false;
		}

		//the last confused hero in the party acts on their own
		List<CharacterHero> l = GetLivingHeroes ();
		// Confused heroes are taken from the end of the living list, one per call; the next
		// confused hero acts on the following hero turn.
		for (int i = l.Count - 1; i >= 0; i--) {
			if (l [i].HasStatus (eStatusEffects.Confused)) {
				this.ExecuteCombat (l [i], null, null, false);
				return;
			} //end if
		} //end for

		//no confused hero left, let the game continue
		v_BattleGUI.SetState (BattleGUI.BattleState.COMMAND, true);
		this.SaveProgress ();
	} //end PartyConfusedActions


	public void UseItem (CharacterHero attacker, ItemActive ia, int heroIndex) {
		//party skills
		List<Character> target = new List<Character> ();
		if (ia.GetRange () == TargetRange.ENTIREPARTY) {
			List<CharacterHero> h = GetLivingHeroes ();
			for (int i = 0; i < h.Count; i++)
				target.Add (h [i]);
		} //end if
		else {
			target.Add (Heroes [heroIndex]);
		} //end else
		this.ExecuteCombat (attacker, target, ia.GetResolver (), false);
	} //end UseItem

	public void UseItemOnTarget (CharacterHero attacker, ItemActive ia, int enemyIndex) {
		//enemy skills
		List<Character> target = new List<Character> ();
		switch ( ia.GetRange () ) {
		case TargetRange.ENTIREENEMYPARTY:
				List<CharacterEnemy> l = GetLivingEnemies ();
				for (int i = 0; i < l.Count; i++)
					target.Add (l [i]);
			break;
		case TargetRange.BODYSWAP:
			List<CharacterEnemy> l2 = GetLivingEnemies ();
			// A body swap takes at most the first two living enemies.
			for (int i = 0; i < 2 && i < l2.Count; i++)
				target.Add (l2 [i]);
			break;
		default:
			target.Add (Enemies [enemyIndex]);
			break;
		} //end switch
		
		this.ExecuteCombat (attacker, target, ia.GetResolver (), false);
	} //end UseItemOnTarget

	public void UseItemOnAllEnemies (CharacterHero attacker, ItemActive ia) {
		//targets the entire enemy party
		List<Character> target = new List<Character> ();
		List<CharacterEnemy> l = GetLivingEnemies ();
		for (int i = 0; i < l.Count; i++)
			target.Add (l [i]);

		this.ExecuteCombat (attacker, target, ia.GetResolver (), false);
	} //end UseItemOnAllEnemies

	//the following function should be the only place in the game where characters are attacked
	/// <summary>Processes the entire combat chance.</summary>
	/// <param name="attacker">The character who is attacking.</param>
	/// <param name="defenders">Whoever will be attacked this round.</param>
	/// <param name="resolver">The resolver of the chosen skill.</param>
	/// <param name="resumed">True when an action restored from a save is resumed.</param>
	private void ExecuteCombat (Character attacker, List<Character> defenders, AttackResolver resolver, bool resumed = false) {
		v_BattleGUI.SetState (BattleGUI.BattleState.ACTION, true);

		// A fresh action is recorded and saved before it plays, so a reload during the animation
		// can replay it.
		if (!resumed) {
			lastAttacker = attacker;
			lastDefenders = defenders;
			lastResolver = resolver;
			this.SaveProgress ();
		} //end if

		//velvet taunt
		if (attacker.IsHero () && !attacker.HasStatus (eStatusEffects.Confused)) {
			foreach (CharacterHero ch in Heroes) {
				ch.Taunting = false;
			} //end foreach
			((CharacterHero)attacker).Taunting = true;
		} //end if
		//end velvet taunt check

		//refresh turnorder
		if (attacker.IsHero ())
			turnSide = TurnSide.Hero;
		else
			turnSide = TurnSide.Enemy;

		attacker.RemoveStatus (eStatusEffects.Barreled);
		// Read before the status is removed below, so RunCombat still sees that this turn was
		// confused.
		lastAttackerConfused = attacker.HasStatus (eStatusEffects.Confused);
		bool stunned = attacker.HasStatus (eStatusEffects.Stunned);
		bool confused = attacker.HasStatus (eStatusEffects.Confused);


		// A stunned attacker loses both stun and confusion and only plays the stunned animation;
		// the chosen action is dropped.
		if (stunned) {
			attacker.RemoveStatus (eStatusEffects.Stunned);
			attacker.RemoveStatus (eStatusEffects.Confused);
		} else if (confused) {
			attacker.RemoveStatus (eStatusEffects.Confused);
			//get new target
			this.PickConfusedTarget (attacker, ref defenders, ref resolver);
		}
		
		if (stunned) {
			v_Action.PlayStunned (attacker);
			v_BattleGUI.RefreshCharacters ();
			v_BattleGUI.CommitFormation ();
		} //end if
		else {
			v_Action.PlayAttack (attacker, defenders, resolver, confused  );
		} //end if
	} //end ExecuteCombat


	private void PickConfusedTarget (Character attacker, ref List<Character> defenders, ref AttackResolver resolver ) {
		// The chosen action is replaced: a random usable skill, or any skill when none is usable,
		// with targets picked anew.
		resolver = null;
		TargetRange channel = TargetRange.TARGETSAMEPARTYRELATIVE;
		defenders = new List<Character> ();
		List<Character> playerparty = new List<Character> ();
		List<Character> enemyparty = new List<Character> ();
		// The parties are built from the attacker's view: playerparty is the attacker's own side
		// and enemyparty the opposing side.
		DetermineFightingCharacters ( ( attacker.IsHero () ? BattleLogic.TurnSide.Hero : BattleLogic.TurnSide.Enemy )  , playerparty, enemyparty);

		//pick a random skill of the confused character
		if (attacker.IsHero ()) {
			//pick skill
			List<ItemActive> l = new List<ItemActive> ();
			CharacterHero casterhero = (CharacterHero)attacker;
			for (int j = 0; j < casterhero.ActiveItems.Length; j++) {
				if (casterhero.ActiveItems [j].IsUsable ())
					l.Add (casterhero.ActiveItems [j]);
			} //end for
			if (l.IsEmpty<ItemActive> ()) {
				for (int j = 0; j < casterhero.ActiveItems.Length; j++) {
					l.Add (casterhero.ActiveItems [j]);
				} //end for
			} //end if
			ItemActive ia = l.PickRandom ();
			resolver = ia.GetResolver ();
			channel = ia.GetRange ();
		}//end if
		else {
			CharacterEnemy casterenemy = (CharacterEnemy)attacker;
			List<EnemyProfile> l = new List<EnemyProfile> ();
			for (int j = 0; j < casterenemy.GetData ().Skills.Count; j++) {
				if (casterenemy.GetData ().Skills [j].IsUsable ())
					l.Add (casterenemy.GetData ().Skills [j]);
			} //end for
			if (l.IsEmpty<EnemyProfile> ()) {
				for (int j = 0; j < casterenemy.GetData ().Skills.Count; j++) {
					l.Add (casterenemy.GetData ().Skills [j]);
				} //end for
			} //end if
			EnemyProfile skill = l.PickRandom ();
			resolver = skill.GetResolver ();
			channel = skill.Range;
		}//end else

		//channel what?
		switch (channel) {
		case TargetRange.TARGETSAMEPARTYRELATIVE:
		case TargetRange.TARGETSAMEPARTY:
		case TargetRange.TARGETSAMEPARTYRANDOMRELATIVE:
		case TargetRange.SINGLEBUFF:
			defenders.Add (playerparty.PickRandom());
			break;
		case TargetRange.BODYSWAP:
			for (int i = 0; i < 2; i++) {
				if (i < playerparty.Count)
					defenders.Add (playerparty[i]);
			}
			break;
		case TargetRange.ENTIREENEMYPARTY:
			defenders.AddRange (playerparty);
			break;
		case TargetRange.TARGETOTHERPARTYRELATIVE:
		case TargetRange.TARGETOTHERPARTYRANDOM:
			defenders.Add (enemyparty.PickRandom());
			break;
		case TargetRange.ENTIREPARTY:
			defenders.AddRange (enemyparty);
			break;
		default:
			break;
		} //end switch
	} //end PickConfusedTarget

	private int DeterminePartyCount () {
		//Count remaining player party members
		int team1count = 0;
		for (int i = 0; i < Heroes.Length; i++) {
			if (Heroes [i].IsAlive ())
				team1count++;
		} //end for
		return team1count;
	} //end DeterminePartyCount

	public List<CharacterEnemy> GetLivingEnemies () {
		List<CharacterEnemy> l = new List<CharacterEnemy> ();
		for (int i = 0; i < Enemies.Length; i++) {
			if (Enemies[i] != null && Enemies [i].IsAlive ())
				l.Add (Enemies [i]);
		}
		return l;
	}
	public List<Character> GetAllLivingCharacters () {
		List<Character> l = new List<Character> ();
		// Heroes are added last slot first, then enemies in slot order.
		for (int i = Heroes.Length-1; i >= 0; i--) {
			if (Heroes [i] != null && Heroes [i].IsAlive ())
				l.Add (Heroes [i]);
		}
		for (int i = 0; i < Enemies.Length; i++) {
			if (Enemies [i] != null && Enemies [i].IsAlive ())
				l.Add (Enemies [i]);
		}
		return l;
	} //end GetAllLivingCharacters

	private enum TurnSide : int {
		Hero = 0, Enemy = 1
	} //end TurnSide

	//Determine Character postions
	private void DetermineFightingCharacters (BattleLogic.TurnSide t, List<Character> playerparty, List<Character> enemyparty) {
		playerparty.Clear ();
		enemyparty.Clear ();
		for (int i = 0; i < Heroes.Length; i++) {
			if (Heroes [i].IsAlive ()) {
				switch (t) {
				case TurnSide.Hero:
					playerparty.Add (Heroes [i]);
					break;
				case TurnSide.Enemy:
					enemyparty.Add (Heroes [i]);
					break;
				} //end switch
			} //end if
		} //end for

		for (int i = 0; i < Enemies.Length; i++) {
			if (Enemies [i] != null && Enemies [i].IsAlive ()) {
				switch (t) {
				case TurnSide.Hero:
					enemyparty.Add (Enemies [i]);
					break;
				case TurnSide.Enemy:
					playerparty.Add (Enemies [i]);
					break;
				} //end switch
			} //end if
		} //end for
	} //end DetermineFightingCharacters


	public CharacterEnemy GetFirstLivingEnemy () {
		for (int i = 0; i < Enemies.Length; i++) {
			// This checks consciousness, not life, so an unconscious enemy is skipped; null when
			// none qualifies.
			if (Enemies [i] != null && Enemies[i].IsConscious ()) {
				return Enemies [i];
			}
		}
		return null;
	} //end

	public bool HasWon () {
		//in a free escape battle, we have won once no living enemy is still conscious
		if (ElementCalculator.IsFreeEscapeBattle ()) {
			for (int i = 0; i < Enemies.Length; i++) {
				if (Enemies [i] != null 
				    && Enemies[i].IsAlive () 
				    && Enemies[i].IsConscious ()) {
					return false;
				}
			}
			return true;
		} //end if
		return false;
	} //end HasWon

	public void ApplyTurnEndEffects () {
		for (int i = 0;i < Heroes.Length; i++) {
			Heroes [i].ApplyTurnEnd ();
		} //end for
		for (int i = 0; i < Enemies.Length; i++) {
			if (Enemies [i] != null)
				Enemies [i].ApplyTurnEnd ();
		} //end for
		
		v_BattleGUI.RefreshCharacters ();
	} //end ApplyTurnEndEffects


	public BattleGUI.BattleState CurrentState () {
		return v_BattleGUI.CurrentState ();
	} //end


	private int IndexOfEnemy (Character character) {
		for (int i = 0; i < Enemies.Length; i++) {
			if (character == Enemies [i])
				return i;
		} //end for

		// -1 when the character is not in any enemy slot.
		return -1;
	} //end IndexOfEnemy

} //end BattleLogic
