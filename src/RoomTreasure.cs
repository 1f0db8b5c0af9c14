/*
 * Runs a treasure-chest room as a per-frame state machine: the party walks in, the player picks
 * one hero to try the chest or sends every living hero to smash it, heroes take damage and may
 * die, and the room ends in loot or a walk-out. Player buttons start an action through the Event
 * methods, and UpdateScreen moves currentState forward each frame once the moving, animating or
 * damaged heroes are idle. activeHeroes holds the heroes taking part in the current action and is
 * shared by every phase. WriteState and RestoreState must keep the same field order, and a resumed
 * room waits in Deciding until the resume delay runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using Extensions;

public class RoomTreasure : ScreenBase
{
	/// <summary>
	/// Deciding is also the holding state after a resume: resumeState then records which phase
	/// UpdateScreen should restart.
	/// </summary>
	private enum RoomState
	{
		Walking = 0,
		Waiting = 1,
		Selecting = 2,
		Attacking = 3,
		Damaging = 4,
		Dying = 5,
		Escaping = 6,
		Looting = 7,
		Reward = 8,
		Leaving = 9,
		Finished = 10,
		Deciding = 11,
	}
	
	private enum eDifficulties
	{
		Easy = 0,
		Normal = 1,
		Hard = 2,
	}

	private enum TreasureChoice
	{
		Attempt = 0,
		Destroy = 1,
	}
	
	private enum eTreasureRoomOutcomes
	{
		Succeeded = 0,
		Destroyed = 1,
		Ignored = 2,
	}
	
	#region Member Variables_Constant

	private const float IntroWalkDuration = 4.2f;
	private const float LeaveWalkDuration = 4.2f;
	private const float HeroMoveSpeed = 1.5f;
	/// <summary>
	/// Screen X targets beside the chest; a destroyer in hero slot i walks to entry i, and a single
	/// hero trying the chest always uses entry 1.
	/// </summary>
	private static readonly float[] ChestApproachX = { 227, 211, 196 };
	private const float LootDuration = 3f;
	private const float HalfSecond = 0.5f;
	private const int AttackRepeatCount = 2;
	/// <summary>
	/// Multiplied by the hero's max health to get the damage for a failed attempt;
	/// DestroyDamageFactor does the same for each destroyer.
	/// </summary>
	private const float AttemptDamageFactor = 0.8f;
	private const float DestroyDamageFactor = 0.5f;
	private const float DamageVariance = 0.05f;
	public const float DelayLong = 1.4f;
	public const float DelayHalf = 0.5f;
	public const float DelayMedium = 1.1f;
	public const float DelayShort = 0.3f;
	public const float DelayTiny = 0.1f;
	/// <summary>
	/// Win chance at an attribute equal to the base cost; RollAttempt adds up to 0.6 on top, and
	/// CreateEffects also passes this value to both chest effect players.
	/// </summary>
	private const float BaseChance = 0.2f;
	private const float MaxChance = 0.8f;
	/// <summary>
	/// Added on Easy and subtracted on Hard; Normal leaves the chance unchanged.
	/// </summary>
	private const float DifficultyModifier = 0.15f;

	#endregion

	#region Member Variables_Public

	public bool X_SYSTEM_ID_4851 = false;

	public DungeonDecoration v_DungeonDecoration = null;
	public LootScreen v_Lootscreen = null;	
	public DeathAnimation v_DeathAnimation = null;
	public float[] v_HeroXBeforeIntro = null;
	public float[] v_HeroX = null;
	public float[] v_HeroXAfterLeaving = null;
	public tk2dTextMesh v_Textmesh_Obstacle = null;
	public tk2dTextMesh v_Textmesh_Difficulty = null;
	public tk2dTextMesh v_Textmesh_Message = null;
	public GameObject v_Container_Decision = null;
	public tk2dSprite v_TreasureChest = null;
	public Animation2D v_Obstacle = null;
	public HeroDisplay[] v_HeroDisplays = null;
	public tk2dTextMesh[] v_HeroAttributes = null;	
	public tk2dButton[] v_HeroButtons = null;
	
	#endregion
	
	#region Member Variables_Private

	/// <summary>
	/// Drives UpdateScreen; most transitions also call RefreshDisplay so the visible widgets match
	/// the new state.
	/// </summary>
	private RoomState currentState;
	private Timer animationTimer = null;
	/// <summary>
	/// One-shot timer that times the intro walk, the resume delay, the loot fade and the walk-out,
	/// depending on the current state.
	/// </summary>
	private Timer stateTimer = null;
	// Treasure Data
	private Treasure treasure;
	private eHeroAttributes requiredAttribute;
	private EffectPlayer openEffectPlayer = null;
	private EffectPlayer destroyEffectPlayer = null;
	// Visual
	private PixelEffect pixelEffect = null;
	private EffectPlayer attackEffectPlayer = null;
	private EffectDefinition openEffect;
	private EffectDefinition destroyEffect;
	private EffectDefinition [] attackEffects = null;
	// Progress
	private RoomState resumeState;
	/// <summary>
	/// Counts failed tries in this room; it is saved and added to the failed-treasure statistic
	/// when the room ends.
	/// </summary>
	private int failedAttempts;
	private eTreasureRoomOutcomes outcome = eTreasureRoomOutcomes.Succeeded;
	private eDifficulties difficulty;
	// Destroying / Opening
	private List<CharacterHero> activeHeroes;
	private TreasureChoice choice;
	/// <summary>
	/// Rolled before the hero even reaches the chest, so the animation plays out a result that is
	/// already fixed and saved.
	/// </summary>
	private bool attemptSucceeds = false;
	
	#endregion
	
	#region Methods_Public_Save

	/// <summary>
	/// Nothing is written before heroes exist, or while a resume is still pending in Deciding. In
	/// Selecting, the choice is also written, and for an attempt also the hero index and the
	/// pre-rolled result, so a reload replays the same outcome.
	/// </summary>
	public override void WriteState(BattleWriter writer)
	{
		if(Heroes[0] == null || currentState == RoomState.Deciding)
		{
			return;
		}
		
		for(int z=0; z<Heroes.Length; ++z)
		{
			Heroes[z].WriteState(writer);
		}
		
		// Treasure
		writer.Write(treasure.Type);
		writer.Write(treasure.Variant);
		writer.Write(difficulty);
		
		// Progress
		writer.Write(outcome);
		writer.Write(failedAttempts);
		writer.Write(currentState);
		if(currentState == RoomState.Selecting)
		{
			writer.Write(choice);
			if(choice == TreasureChoice.Attempt)
			{
				writer.Write(activeHeroes.GetFirst<CharacterHero>().Index);
				writer.Write(attemptSucceeds);
			}
		}
	}
	
	#endregion
	
	#region Methods_Protected_Initialization
	
	/// <summary>
	/// Heroes are prepared before RestoreState because their ReadState overwrites the prepared
	/// values; the attribute and difficulty texts are built only after the treasure and difficulty
	/// are known from the save or from GenerateTreasure. A resumed room sits in Deciding until the
	/// resume delay ends, while a new room starts its intro walk and saves.
	/// </summary>
	protected override void InitializeScreen()
	{
		activeHeroes = new List<CharacterHero>();

		PrepareScreen();
		
		for(int i=0; i<Heroes.Length; ++i)
		{
			CharacterHero hero = Heroes[i];
			
			// Init Hero
			hero.PrepareForRoom();
			// Places each hero at its off-screen start X; BeginIntroWalk or RestoreState later
			// sets the real position.
			hero.MoveTo(v_HeroXBeforeIntro[i], 170f, 50f);
			if(!hero.IsAlive())
			{
				hero.Hide();
			}
			v_HeroDisplays[i].Setup(hero, string.Empty);
			hero.RefreshStats();
			hero.UpdateAppearance();
			hero.DamageBehavior.Initialize(hero);
		}
		
		bool bResumed = (saveReader != null);
		if(bResumed)
		{
			RestoreState(saveReader);
		}
		else
		{
			GenerateTreasure();
		}
		
		string attributeText = string.Empty;
		switch(treasure.Type)
		{
		case TreasureTable.eTreasureTypes.STR:
			requiredAttribute = eHeroAttributes.STR;
			attributeText = GetText(ET.TreasureRoom_Difficulty_STR);
			break;
		case TreasureTable.eTreasureTypes.DEX:
			requiredAttribute = eHeroAttributes.DEX;
			attributeText = GetText(ET.TreasureRoom_Difficulty_DEX);
			break;
		case TreasureTable.eTreasureTypes.INT:
			requiredAttribute = eHeroAttributes.INT;
			attributeText = GetText(ET.TreasureRoom_Difficulty_INT);
			break;
		case TreasureTable.eTreasureTypes.FAI:
			requiredAttribute = eHeroAttributes.FAI;
			attributeText = GetText(ET.TreasureRoom_Difficulty_FAI);
			break;
		}
		
		string difficultyText = GetText(ET.TreasureRoom_Difficulty_Intro) + " ";
		switch(difficulty)
		{
		case eDifficulties.Easy:
			difficultyText += GetText(ET.TreasureRoom_Difficulty_Easy);
			break;
		case eDifficulties.Normal:
			difficultyText += GetText(ET.TreasureRoom_Difficulty_Medium);
			break;
		case eDifficulties.Hard:
			difficultyText += GetText(ET.TreasureRoom_Difficulty_Hard);
			break;
		}
		// For example the intro text, then the Hard text, then the STR text, joined by spaces and
		// ending with "!".
		difficultyText = difficultyText + " " + attributeText + "!";
		v_Textmesh_Difficulty.SetText(difficultyText);
		
		v_TreasureChest.SetRandomFrame("Treasure_Chest_");
		// The obstacle sprite name is built from the treasure type and variant, so each type and
		// variant pair needs matching frames.
		v_Obstacle.Initialize(true, "Treasure_Obstacle_" + treasure.Type.ToString() + "_" + 
			treasure.Variant.ToString() + "_1", true);
		v_Obstacle.Reset();
		v_DungeonDecoration.InitDungeonDecorations();
		v_Lootscreen.Init(Heroes);
		
		// Timers
		stateTimer = new Timer(Timer.eTimerModes.Once, 1f);
		animationTimer = new Timer(Timer.eTimerModes.Toggle, LootScreen.ToggleInterval);
		v_DeathAnimation.Initialize();
		
		// Visuals
		CreateEffects();
		ScreenBase.Audio.PlayMusic();
		RefreshDisplay();
		
		if(bResumed)
		{
			// Delays the restart of the saved phase; UpdateScreen in Deciding waits for this
			// timer.
			stateTimer.Change(ScreenBase.ResumeDelay, 0f);
			v_Textmesh_Obstacle.SetText(GetText(ET.MessageBattleResume));
		}
		else
		{
			v_Textmesh_Message.SetText(string.Empty);
			BeginIntroWalk();
			GameSettings.Save();
		}
	}
	
	/// <summary>
	/// Treats OpenedTreasures as a queue: it takes the first pending type, removes it, and picks a
	/// random variant of that type.
	/// </summary>
	private void GenerateTreasure()
	{
		TreasureTable.eTreasureTypes treasureType = ElementCalculator.PlayerInventory.OpenedTreasures.GetFirst<TreasureTable.eTreasureTypes>();
		ElementCalculator.PlayerInventory.OpenedTreasures.RemoveAt(0);
		treasure = TreasureTable.PickRandomTreasure(treasureType);
		// Weights map by index to Easy, Normal, Hard, so Easy is drawn 34 times in 100 and each of
		// the others 33 times in 100.
		int[] weights = { 34, 33, 33 };
		difficulty = (eDifficulties)RandomSource.WeightedIndex(weights);
		failedAttempts = 0;
	}
	
	/// <summary>
	/// Reads in exactly the order WriteState writes: heroes, treasure type and variant, difficulty,
	/// outcome, failed attempts, state, then the choice data. The room is left in Deciding so
	/// UpdateScreen can resume the saved state once the resume delay runs out.
	/// </summary>
	private void RestoreState(DataReader reader)
	{
		v_Textmesh_Message.SetText(GetText(ET.TreasureRoom_Intro));
		
		// Prepare Values
		for(int i=0; i<Heroes.Length; ++i)
		{
			Heroes[i].ReadState(reader);
		}
		
		// Treasure
		TreasureTable.eTreasureTypes treasureType = reader.ReadEnum<TreasureTable.eTreasureTypes>();
		int variant = reader.ReadInt();
		difficulty = reader.ReadEnum<eDifficulties>();
		
		// Progress
		outcome = reader.ReadEnum<eTreasureRoomOutcomes>();
		failedAttempts = reader.ReadInt();
		
		// Skips an optional text field that may sit between the failed count and the state; it is
		// read and discarded.
		if(reader.HasExtraText)
		{
			reader.ReadString();
		}
		
		treasure = TreasureTable.GetTreasure(treasureType, variant);
		resumeState = reader.ReadEnum<RoomState>();
		currentState = RoomState.Deciding;
		
		if(resumeState == RoomState.Selecting)
		{
			choice = reader.ReadEnum<TreasureChoice>();
			if(choice == TreasureChoice.Attempt)
			{
				activeHeroes = new List<CharacterHero>();
				// The saved value is a slot index into Heroes, matching what WriteState wrote from
				// the hero's Index.
				activeHeroes.Add(Heroes[reader.ReadInt()]);
				attemptSucceeds = reader.ReadBool();
			}
		}
	
		// Any phase past the intro puts the heroes straight at their standing positions, since the
		// intro walk will not run again.
		if(resumeState != RoomState.Walking)
		{
			for(int i=0; i<Heroes.Length; ++i)
			{
				Heroes[i].SetX(v_HeroX[i]);
			}
		}
	}

	/// <summary>
	/// Four attack effects, one per treasure type in the order blunt, pierce, magic, thunderbolt;
	/// StartAttack picks one by casting the treasure type to an index. The open and destroy players
	/// scatter 15 impacts over a box 50 units either side of the chest.
	/// </summary>
	private void CreateEffects()
	{
		openEffect = new EffectDefinition(EffectCatalog.eEffectTypesImpact.IceNova, EffectCatalog.eEffectSounds.Heal);
		destroyEffect = new EffectDefinition(EffectCatalog.eEffectTypesImpact.Explosion, EffectCatalog.eEffectSounds.SpellExplosion_1);
		attackEffects = new EffectDefinition[4];
		attackEffects[0] = new EffectDefinition(EffectCatalog.eEffectTypesImpact.Blunt, EffectCatalog.eEffectSounds.Blunt);
		attackEffects[1] = new EffectDefinition(EffectCatalog.eEffectTypesImpact.Pierce, EffectCatalog.eEffectSounds.Arrow);
		attackEffects[2] = new EffectDefinition(EffectCatalog.eEffectTypesImpact.MagicExplosion, EffectCatalog.eEffectSounds.Electrocute);
		attackEffects[3] = new EffectDefinition(EffectCatalog.eEffectTypesImpact.ThunderboltExplosion, EffectCatalog.eEffectSounds.Wail);
		
		pixelEffect = PrefabManager.SpawnPrefab(v_PrefabManager.v_Prefab_Effect).GetComponent<PixelEffect>();
		openEffectPlayer = new EffectPlayer();
		openEffectPlayer.Initialize(openEffect, 15, BaseChance, 
		                                                                     v_TreasureChest.GetPosition().x-50, v_TreasureChest.GetPosition().x+50,
		                                                                     BattleGUI.GroundY+5, BattleGUI.GroundY+45, 9);
		destroyEffectPlayer = new EffectPlayer();
		destroyEffectPlayer.Initialize(destroyEffect, 15, BaseChance, 
		                                                                     v_TreasureChest.GetPosition().x-50, v_TreasureChest.GetPosition().x+50,
		                                                                     BattleGUI.GroundY+5, BattleGUI.GroundY+45, 9);
		attackEffectPlayer = new EffectPlayer();
		attackEffectPlayer.Initialize(attackEffects.GetFirst<EffectDefinition>(), 2, 1f, 
		                                                                     v_TreasureChest.GetPosition().x, v_TreasureChest.GetPosition().x,
		                                                                     BattleGUI.GroundY+16, BattleGUI.GroundY+16, 9);
	}
	
	#endregion
	
	#region Methods_Protected_Behaviour
	
	protected override void UpdateScreen()
	{
		// While paused, no timers are checked and no state changes.
		if(MathUtil.pPause)
		{
			return;
		}
		
		switch(currentState)
		{
		case RoomState.Deciding:
			if(stateTimer.IsInactive())
			{
				// Only Walking, Waiting and Selecting restart here; a Selecting resume replays the
				// saved attempt without a new roll, or restarts the destroy.
				switch(resumeState)
				{
				case RoomState.Walking:
					BeginIntroWalk();
					break;
				case RoomState.Waiting:
					BeginWaiting();
					break;
				case RoomState.Selecting:
					switch(choice)
					{
					case TreasureChoice.Attempt:
						SelectHero(activeHeroes.GetFirst<CharacterHero>().Index, true);
						break;
					case TreasureChoice.Destroy:
						StartDestroy();
						break;
					}
					break;
				}
			}
			break;
		case RoomState.Walking:
			for(int i=0; i<Heroes.Length; ++i)
			{
				// Linear walk: with a start X of -40, a target X of 100 and the timer halfway, the
				// hero is at -40 + 0.5 * 140 = 30.
				Heroes[i].SetX(v_HeroXBeforeIntro[i] + stateTimer.GetTimePerc()*(v_HeroX[i]-v_HeroXBeforeIntro[i]));
				// The toggle timer flips between the standing and walking frames to fake a walk
				// cycle.
				if(animationTimer.IsToggled())
				{
					Heroes[i].ShowStandingFrame(true);
				}
				else
				{
					Heroes[i].SetFrame(Character.eAnimationFrames.Walking, false);
				}
			}
			
			if(stateTimer.IsInactive())
			{
				FinishIntroWalk();
			}
			break;
		case RoomState.Waiting:
			UpdateWaiting();
			break;
		case RoomState.Selecting:
			// The attack waits until every active hero has stopped moving, so the heroes reach the
			// chest before it starts.
			bool allArrived = true;
			for(int ib=0; ib<activeHeroes.Count; ++ib)
			{
				if(activeHeroes[ib].MoveBehavior.IsMoving())
				{
					allArrived = false;
					break;
				}
			}
			
			if(allArrived)
			{
				for(int i=0; i<activeHeroes.Count; ++i)
				{
					if(choice == TreasureChoice.Destroy)
					{
						// The first destroyer faces left and the rest face right, so the party
						// attacks the chest from both sides.
						activeHeroes[i].AnimationBehavior.SetDirection(i>0 ? eDirections.Right : eDirections.Left);
					}
				}
				
				StartAttack();
			}
			break;
		case RoomState.Attacking:
			bool allFinished = true;
			// Damage and the success check wait until each attack animation has finished, set by
			// AttackRepeatCount in StartAttack.
			for(int ic=0; ic<activeHeroes.Count; ++ic)
			{
				if(activeHeroes[ic].AnimationBehavior.IsBusy())
				{
					allFinished = false;
					break;
				}
			}
			
			if(allFinished)
			{
				switch(choice)
				{
				case TreasureChoice.Attempt:
					if(attemptSucceeds)
					{
						OpenTreasure();
					}
					else
					{
						FailAttempt();
					}
					break;
				case TreasureChoice.Destroy:
					DamageDestroyers();
					break;
				}
			}
			break;
		case RoomState.Damaging:
			for(int i=0; i<activeHeroes.Count; ++i)
			{
				// Hit numbers play out over several frames; the hero panels are refreshed only
				// when a hit has marked itself as changing the display.
				activeHeroes[i].DamageBehavior.UpdateHits();
				if(activeHeroes[i].DamageBehavior.NeedsRefresh)
				{
					RefreshDisplay();
					activeHeroes[i].DamageBehavior.NeedsRefresh = false;
				}
			}
			
			bool allDone = true;
			for(int i=0; i<activeHeroes.Count; ++i)
			{
				if(activeHeroes[i].DamageBehavior.IsBusy())
				{
					allDone = false;
					break;
				}
			}
			
			if(allDone)
			{
				// CheckCasualties runs only after every hit animation has ended, so deaths begin
				// after the damage numbers.
				CheckCasualties();
			}
			break;
		case RoomState.Dying:
			v_DeathAnimation.UpdateDeath();
			if(v_DeathAnimation.IsInactive())
			{
				// Called again after each death animation, so several dead heroes die one after
				// another.
				CheckCasualties();
			}
			break;
		case RoomState.Escaping:
			bool allReturned = true;
			for(int id=0; id<activeHeroes.Count; ++id)
			{
				if(activeHeroes[id].MoveBehavior.IsMoving())
				{
					allReturned = false;
					break;
				}
			}
			
			if(allReturned)
			{
				for(int i=0; i<activeHeroes.Count; ++i)
				{
					activeHeroes[i].AnimationBehavior.Stop();
					activeHeroes[i].AnimationBehavior.SetDirection(eDirections.Right);
				}

				// The action is over; the list is emptied before the party is handed back to the
				// player's choice.
				activeHeroes.Clear();
				BeginWaiting();
			}
			break;
		case RoomState.Looting:
			// Fades the obstacle from fully visible to gone over LootDuration.
			v_Obstacle.SetAlpha(1f - stateTimer.GetTimePerc());
			
			// Loot appears only after the fade and both chest effects have finished, whichever of
			// them was played.
			if(stateTimer.IsInactive() && 
				openEffectPlayer.IsInactive() && 
				destroyEffectPlayer.IsInactive())
			{
				currentState = RoomState.Reward;
				RefreshDisplay();
				v_Lootscreen.CreateLoot(LootScreen.LootType.Boss, null);
				v_Lootscreen.Activate();
			}
			break;
		case RoomState.Reward:
			if(v_Lootscreen.CanLeave())
			{
				WriteStatistics();
			}
			break;
		case RoomState.Leaving:
			for(int i=0; i<Heroes.Length; ++i)
			{
				Heroes[i].SetX(v_HeroX[i] + stateTimer.GetTimePerc()*(v_HeroXAfterLeaving[i] - v_HeroX[i]));
				if(animationTimer.IsToggled())
				{
					Heroes[i].ShowStandingFrame(true);
				}
				else
				{
					Heroes[i].SetFrame(Character.eAnimationFrames.Walking, false);
				}
			}
			
			if(stateTimer.IsInactive())
			{
				WriteStatistics();
			}
			break;
		}
	}
	
	/// <summary>
	/// Dead heroes are ignored, so a click on a dead slot does nothing. A fresh click rolls the
	/// result, records success or counts a failure, and saves before the walk; a resumed call skips
	/// all of that and reuses the restored roll.
	/// </summary>
	private void SelectHero(int heroIndex, bool resumed = false)
	{
		if(!Heroes[heroIndex].IsAlive())
		{
			return;
		}

		currentState = RoomState.Selecting;
		choice = TreasureChoice.Attempt;
		
		activeHeroes.Clear();
		activeHeroes.Add(Heroes[heroIndex]);
		animationTimer.Reset();
		
		v_Textmesh_Message.SetText(activeHeroes.GetFirst<CharacterHero>().GetCharacterName() + " " + GetText(ET.TreasureRoom_Try));
		
		if(!resumed)
		{
			RollAttempt();
			if(attemptSucceeds)
			{
				outcome = eTreasureRoomOutcomes.Succeeded;
			}
			else
			{
				failedAttempts += 1;
			}
			GameSettings.Save();
		}

		activeHeroes.GetFirst<CharacterHero>().MoveBehavior.MoveTo(ChestApproachX[1], HeroMoveSpeed);
		activeHeroes.GetFirst<CharacterHero>().AnimationBehavior.Play(BehaviorAnimation.eAnimations.LoopWalking, 1, -1f);
		RefreshDisplay();
	}
	
	/// <summary>
	/// Commits to the Destroyed outcome and saves at once, then sends each living hero to its slot
	/// position beside the chest.
	/// </summary>
	private void StartDestroy()
	{
		currentState = RoomState.Selecting;
		choice = TreasureChoice.Destroy;
		outcome = eTreasureRoomOutcomes.Destroyed;
		GameSettings.Save();
		
		activeHeroes.Clear();
		animationTimer.Reset();
		v_Textmesh_Message.SetText(GetText(ET.TreasureRoom_Destroy_Intro));

		for(int i=0; i<Heroes.Length; ++i)
		{
			CharacterHero hero = Heroes[i];
			if(hero.IsAlive())
			{
				hero.MoveBehavior.MoveTo(ChestApproachX[i], HeroMoveSpeed);
				hero.AnimationBehavior.Play(BehaviorAnimation.eAnimations.LoopWalking, 1, -1f);
				activeHeroes.Add(hero);
			}
		}

		RefreshDisplay();
	}
	
	private void BeginWaiting()
	{
		currentState = RoomState.Waiting;
		RefreshDisplay();
		// Starts the idle toggle used by UpdateWaiting; saving here records that the room is
		// waiting for a choice.
		animationTimer.Change(0.5f, 0f);
		GameSettings.Save();
	}
	
	/// <summary>
	/// An attempt uses the animation and effect that match the treasure's attribute, while a
	/// destroy always uses melee and the first (blunt) effect. The state changes to Attacking only
	/// after all animations have started.
	/// </summary>
	private void StartAttack()
	{
		animationTimer.Change(LootScreen.ToggleInterval, 0f);
		BehaviorAnimation.eAnimations animation = BehaviorAnimation.eAnimations.OnceMelee;
		
		if(choice == TreasureChoice.Attempt)
		{
			switch(treasure.Type)
			{
			case TreasureTable.eTreasureTypes.STR:
				animation = BehaviorAnimation.eAnimations.OnceMelee;
				break;
			case TreasureTable.eTreasureTypes.DEX:
				animation = BehaviorAnimation.eAnimations.OnceRanged;
				break;
			case TreasureTable.eTreasureTypes.INT:
				animation = BehaviorAnimation.eAnimations.OnceMagic;
				break;
			case TreasureTable.eTreasureTypes.FAI:
				animation = BehaviorAnimation.eAnimations.OncePray;
				break;
			}
			// Depends on the treasure type value being 0 to 3, matching the four entries built in
			// CreateEffects.
			attackEffectPlayer.SetEffect(attackEffects[(int)treasure.Type]);
			attackEffectPlayer.Play();
		}
		else
		{
			attackEffectPlayer.SetEffect(attackEffects[0]);
			attackEffectPlayer.Play();
		}
		
		for(int i=0; i<activeHeroes.Count; ++i)
		{
			activeHeroes[i].AnimationBehavior.Play(animation, AttackRepeatCount, -1f);
		}
		
		currentState = RoomState.Attacking;
	}
	
	/// <summary>
	/// Success skips damage: the chest effect plays and the room goes straight to the loot fade.
	/// </summary>
	private void OpenTreasure()
	{
		ShowHeroMessage(treasure.SuccessText);
		RefreshDisplay();
		openEffectPlayer.Play();
		currentState = RoomState.Looting;
		stateTimer.Change(LootDuration, 0f);
	}
	
	private void FailAttempt()
	{
		// A failed attempt costs the one active hero a share of max health; with max health 100
		// and a drawn factor of 0.8 the hero takes 80.
		HitResult hit = new HitResult(activeHeroes.GetFirst<CharacterHero>());
		hit.DisplayMode = HitResult.eNumberDisplayModes.Damage;
		hit.damageReceived = MathUtil.RoundToInt(
			RandomSource.RandomAround(AttemptDamageFactor, DamageVariance) * activeHeroes.GetFirst<CharacterHero>().GetMaxHealth());
		activeHeroes.GetFirst<CharacterHero>().TakeDamage(hit.damageReceived);
		activeHeroes.GetFirst<CharacterHero>().DamageBehavior.ShowHit(hit, pixelEffect);
		
		currentState = RoomState.Damaging;
		ShowHeroMessage(treasure.FailureText);
	}
	
	/// <summary>
	/// Each destroyer takes a hit near half its max health; with max health 60 and a drawn factor
	/// of 0.5 that is 30.
	/// </summary>
	private void DamageDestroyers()
	{
		for(int i=0; i<activeHeroes.Count; ++i)
		{
			HitResult hit = new HitResult(activeHeroes[i]);
			hit.DisplayMode = HitResult.eNumberDisplayModes.Damage;
			hit.damageReceived = MathUtil.RoundToInt(
				RandomSource.RandomAround(DestroyDamageFactor, DamageVariance) * activeHeroes[i].GetMaxHealth());
			activeHeroes[i].TakeDamage(hit.damageReceived);
			activeHeroes[i].DamageBehavior.ShowHit(hit, pixelEffect);
		}
		
		currentState = RoomState.Damaging;
		v_Textmesh_Message.SetText(GetText(ET.TreasureRoom_Destroy_Damage));
	}

	/// <summary>
	/// Handles at most one death per call: the first dead active hero starts its death animation,
	/// is taken out of activeHeroes, and the method returns until Dying calls it again. When no
	/// dead active hero is left, the whole party is checked: all dead ends the game, otherwise an
	/// attempt sends the hero back and a destroy goes to looting.
	/// </summary>
	private void CheckCasualties()
	{
		for(int i=0; i<activeHeroes.Count; ++i)
		{
			if(!activeHeroes[i].IsAlive())
			{
				v_DeathAnimation.StartDeath(activeHeroes[i]);
				currentState = RoomState.Dying;
				activeHeroes.RemoveAt(i);
				return;
			}
		}
		
		bool allDead = true;
		for(int i=0; i<Heroes.Length; ++i)
		{
			if(Heroes[i].IsAlive())
			{
				allDead = false;
				break;
			}
		}
		
		if(allDead)
		{
			currentState = RoomState.Finished;
			ElementCalculator.GameOver(SaveData.Tier.Low);
			return;
		}

		if(choice == TreasureChoice.Attempt)
		{
			ReturnHeroes();
		}
		else
		{
			v_Textmesh_Message.SetText(GetText(ET.TreasureRoom_Destroy_Finished));
			RefreshDisplay();
			destroyEffectPlayer.Play();
			currentState = RoomState.Looting;
			stateTimer.Change(LootDuration, 0f);
		}
	}
	
	/// <summary>
	/// Each hero walks back to its own standing X, looked up by its slot index.
	/// </summary>
	private void ReturnHeroes()
	{
		for(int i=0; i<activeHeroes.Count; ++i)
		{
			activeHeroes[i].MoveBehavior.MoveTo(v_HeroX[activeHeroes[i].Index], HeroMoveSpeed);
			activeHeroes[i].AnimationBehavior.Play(BehaviorAnimation.eAnimations.LoopWalking, 1, -1f);
		}
		
		currentState = RoomState.Escaping;
	}
	
	/// <summary>
	/// The chance grows linearly with the required attribute between the base cost and the cost for
	/// the hero's level. With baseCost 10, levelCost 30 and an attribute of 20, ratio is 0.5 and
	/// the chance is 0.2 + 0.3 = 0.5; Easy raises it to 0.65 and Hard lowers it to 0.35. An
	/// attribute equal to the base cost gives 0.2, and one equal to the level cost gives 0.8 before
	/// difficulty.
	/// </summary>
	private void RollAttempt()
	{
		CharacterHero hero = activeHeroes.GetFirst<CharacterHero>();
		int baseCost = GameBalance.GetBaseCost();
		int levelCost = GameBalance.GetCost(activeHeroes.GetFirst<CharacterHero>().GetLevel());
		int attributeValue = 0;
		
		switch(treasure.Type)
		{
		case TreasureTable.eTreasureTypes.STR:
			attributeValue = hero.GetAttribute(eHeroAttributes.STR);
			break;
		case TreasureTable.eTreasureTypes.DEX:
			attributeValue = hero.GetAttribute(eHeroAttributes.DEX);
			break;
		case TreasureTable.eTreasureTypes.INT:
			attributeValue = hero.GetAttribute(eHeroAttributes.INT);
			break;
		case TreasureTable.eTreasureTypes.FAI:
			attributeValue = hero.GetAttribute(eHeroAttributes.FAI);
			break;
		}
		
		float ratio = (attributeValue - baseCost)/((float)levelCost - baseCost);
		float chance = BaseChance + 0.6f*ratio;
		float adjustedChance = chance;
		
		switch(difficulty)
		{
		case eDifficulties.Easy:
			adjustedChance += DifficultyModifier;
			break;
		case eDifficulties.Hard:
			adjustedChance -= DifficultyModifier;
			break;
		}
		
		attemptSucceeds = RandomSource.Chance(adjustedChance);
	}
	
	private void UpdateWaiting()
	{
		// The loop is fixed at three heroes, as is the one in RefreshDisplay, so Heroes and the
		// display arrays need three entries.
		for(int i=0; i<3; ++i)
		{
			if(animationTimer.IsToggled())
			{
				Heroes[i].ShowStandingFrame(true);
			}
			else
			{
				Heroes[i].ShowStandingFrame(false);
			}
		}
	}
	
	#endregion
	
	#region Methods_Private
	
	/// <summary>
	/// Rebuilds each hero panel and its attribute readout for the treasure's required attribute,
	/// then shows or hides the decision container, texts and hero buttons by state.
	/// </summary>
	private void RefreshDisplay()
	{
		for(int i=0; i<3; ++i)
		{
			v_HeroDisplays[i].Refresh();
			v_HeroAttributes[i].SetText(requiredAttribute.ToString() + ": " + Heroes[i].GetAttribute(requiredAttribute).ToString());
		}
		
		// While Deciding, the obstacle text keeps the resume message set in InitializeScreen.
		if(currentState != RoomState.Deciding)
		{
			v_Textmesh_Obstacle.SetText(treasure.Description);
		}
		
		switch(currentState)
		{
		case RoomState.Walking:
			v_Container_Decision.Hide();
			for(int i=0; i<3; ++i)
			{
				v_HeroDisplays[i].Hide();
			}
			v_Textmesh_Obstacle.Hide();
			v_Textmesh_Difficulty.Hide();
			v_Textmesh_Message.Hide();
			break;
		case RoomState.Deciding:
			v_Container_Decision.Hide();
			for(int i=0; i<3; ++i)
			{
				v_HeroDisplays[i].Hide();
			}
			v_Textmesh_Obstacle.Show();
			v_Textmesh_Difficulty.Hide();
			v_Textmesh_Message.Hide();
			break;
		case RoomState.Reward:
		case RoomState.Leaving:
		case RoomState.Finished:
			v_Container_Decision.Hide();
			for(int i=0; i<3; ++i)
			{
				v_HeroDisplays[i].Hide();
			}
			v_Textmesh_Obstacle.Hide();
			v_Textmesh_Difficulty.Hide();
			v_Textmesh_Message.Hide();
			break;
		case RoomState.Waiting:
			v_Container_Decision.Show();
			v_Textmesh_Obstacle.Show();
			v_Textmesh_Difficulty.Show();
			v_Textmesh_Message.Show();

			for(int i=0; i<3; ++i)
			{
				v_HeroButtons[i].Show();
				v_HeroDisplays[i].Show();
				// Dead heroes keep a visible button that cannot be pressed.
				v_HeroButtons[i].SetEnabled(Heroes[i].IsAlive());
				v_HeroButtons[i].SetColor(MathUtil.DefaultColor);
			}
			break;
		case RoomState.Selecting:
		case RoomState.Attacking:
		case RoomState.Damaging:
		case RoomState.Dying:
		case RoomState.Escaping:
		case RoomState.Looting:
			v_Container_Decision.Hide();
			v_Textmesh_Obstacle.Show();
			v_Textmesh_Difficulty.Show();
			v_Textmesh_Message.Show();
			for(int i=0; i<3; ++i)
			{
				v_HeroButtons[i].Hide();
			}
			break;
		}
	}
	
	#endregion
	
	#region Methods_Private_Timer
	
	/// <summary>
	/// In the editor the walk takes 2.1 seconds instead of IntroWalkDuration. The heroes snap back
	/// to their start X, so a resumed Walking phase replays the whole walk.
	/// </summary>
	public void BeginIntroWalk()
	{
		v_Container_Decision.Hide();
		if(UnityEngine.Application.isEditor)
		{
			stateTimer.Change(2.1f, 0f);
		}
		else
		{
			stateTimer.Change(IntroWalkDuration, 0f);
		}

		for(int i=0; i<Heroes.Length; ++i)
		{
			Heroes[i].SetX(v_HeroXBeforeIntro[i]);
		}

		currentState = RoomState.Walking;
		animationTimer.Reset();
		RefreshDisplay();
		v_Textmesh_Message.SetText(string.Empty);
	}
	
	private void FinishIntroWalk()
	{
		BeginWaiting();
		v_Textmesh_Message.SetText(GetText(ET.TreasureRoom_Intro));
	}
	
	private void ShowHeroMessage(string text)
	{
		// The gender-aware formatting runs first, and then each "*H*" marker is replaced with the
		// first active hero's name.
		v_Textmesh_Message.SetText(TextFormatter.Format(text, activeHeroes.GetFirst<CharacterHero>().GetGender()).Replace("*H*", activeHeroes.GetFirst<CharacterHero>().GetCharacterName()));
	}
	
	/// <summary>
	/// Adds the failed tries of this room, increments one counter chosen by the final outcome, and
	/// then hands control back through FinishRoom.
	/// </summary>
	private void WriteStatistics()
	{
		// Write Statistics
		ElementCalculator.PlayerInventory.TreasuresFailed += failedAttempts;
		switch(outcome)
		{
		case eTreasureRoomOutcomes.Succeeded:
			ElementCalculator.PlayerInventory.TreasuresSucceeded += 1;
			break;
		case eTreasureRoomOutcomes.Destroyed:
			ElementCalculator.PlayerInventory.TreasuresDestroyed += 1;
			break;
		case eTreasureRoomOutcomes.Ignored:
			ElementCalculator.PlayerInventory.Revives += 1;
			break;
		}
		
		ElementCalculator.FinishRoom();
	}
	
	#endregion
	
	#region Events
	
	public void EventSelectHero1()
	{
		SelectHero(0);
	}
	
	public void EventSelectHero2()
	{
		SelectHero(1);
	}
	
	public void EventSelectHero3()
	{
		SelectHero(2);
	}
	
	public void EventButtonDestroy()
	{
		StartDestroy();
	}
	
	/// <summary>
	/// Leaving skips the treasure: the heroes walk from their standing X to v_HeroXAfterLeaving
	/// over LeaveWalkDuration, and the outcome becomes Ignored.
	/// </summary>
	public void EventButtonLeave()
	{
		currentState = RoomState.Leaving;
		animationTimer.Change(LootScreen.ToggleInterval, 0f);
		stateTimer.Change(LeaveWalkDuration, 0f);
		RefreshDisplay();
		outcome = eTreasureRoomOutcomes.Ignored;
		// The walk-out in UpdateScreen ends the room and writes the statistics once.
	}
	
	#endregion
}
