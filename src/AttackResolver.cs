using System;
using System.Collections.Generic;
using UnityEngine;
using Extensions;


/// <summary>
/// Base for one combat action; a subclass sets HeroItem for a player source or Enemy for an enemy
/// source, and GetSourceCharacterType chooses between them only by whether HeroItem is null.
/// </summary>
public abstract class AttackResolver {
	
	// Item used by the hero as the source of the action
	protected ItemActive HeroItem;
	// Enemy profile used as the source of the action
	protected EnemyProfile Enemy;
	
	// True if the source character is unable to act
	protected bool SourceCannotAct;
	
	private Character sourceCharacter;
	
	public AttackResolver() {
		sourceCharacter = null;
		HeroItem = null;
		Enemy = null;
	}
	
	/// <summary>
	/// Cap on the magnitude of the final number, damage or healing: 1500 damage becomes 999, and a
	/// 1200 heal (-1200) becomes -999.
	/// </summary>
	private static readonly int maximumNumberPreventDamageMultiplier = 999;
	
	public virtual void OnTargetsSelected( List<Character> targetCharacterList ) {
	}
	
	// Do the effect's particular damage calculation
	public ActionResult ResolveAttack( Character sourceCharacter, List< Character > targetCharacterList ) {
		// Kept so GetSourceCharacter can report the source after resolution.
		this.sourceCharacter = sourceCharacter;
		
		// Hook that runs before any result is built, so a subclass may change state the
		// calculation reads.
		OnTargetsSelected( targetCharacterList );
		
		// Create Results
		ActionResult result = new ActionResult( this );
		
		// Declare and initialize certain variables required for damage calculation
		EffectDefinition hitEffect = null;
		List< StatusEffectInstance > sourceStatusEffectList = null;
		// The switch uses the character's own type, while later lookups use
		// GetSourceCharacterType; the two must agree or HeroItem or Enemy is read while null.
		switch( sourceCharacter.GetCharacterType() ) {
		case Character.CharacterType.PLAYER:
			// The valid list is initialized before it is fetched, so the list read next reflects
			// this action.
			HeroItem.InitializeStatusEffectValidList();
			hitEffect = HeroItem.GetHitEffect();
			sourceStatusEffectList = HeroItem.GetStatusEffectValidList();
			break;
		case Character.CharacterType.ENEMY:
			hitEffect = Enemy.effectType;
			sourceStatusEffectList = Enemy.statusEffectList;
			break;
		}
		// Sampled once before the loop, so every target sees the same act state.
		SourceCannotAct = !sourceCharacter.CanAct();
		
		// Inspect all the target characters and calculate damage in each case
		for( int i = 0; i < targetCharacterList.Count; i++ ) {
			// Each HitResult is added before its calculation, so result.resultCharacterList[i]
			// always pairs with targetCharacterList[i].
			result.resultCharacterList.Add( new HitResult( targetCharacterList[i] ) );
			CalculateSingleTarget( sourceCharacter, targetCharacterList[i], result.resultCharacterList[i], hitEffect, sourceStatusEffectList );
		}
		
		// Apply the results to each target character
		ApplyHitResults( result );
		
		return result;
	}
	
	// Calculate everything needed for the damage calculation only for one character
	private void CalculateSingleTarget( Character sourceCharacter, Character targetCharacter, HitResult result, EffectDefinition hitEffect, List< StatusEffectInstance > sourceStatusEffectList ) {
		// Attribute factor by magic or physical attacks
		float attributeFactorDamage = 1.0f;
		
		// Element factor attached to the target character
		eElementRelations elementRelations = eElementRelations.Neutral;
		// If the effect type requires the element factors
		if( SourceCanAttack() ) {
			// Left out for heals, so a heal keeps factor 1.0 and relation Neutral.
			CalculateElementRelation( targetCharacter, ref attributeFactorDamage, ref elementRelations );
		}
		
		result.sourceElement = GetSourceElement();
		result.elementRelations = elementRelations;
		result.effectType = hitEffect;
		
		// Set the enum for the display num depending on if the damage or the recoveryHP is needed
		// First check if the source is unable to act
		if ( SourceCannotAct ) {
			result.OutcomeMode = HitResult.eOutcomeModes.FailBySource;
		// If not, just heal the target
		} else if( !SourceCanAttack() ) {
			// Healing is stored as negative damage and skips defense, element and weakness; a base
			// power of 40 gives -40.
			result.damageReceived = -CalculateBaseDamage( sourceCharacter );
		// Else deal damage
		} else {
			// If the target character does not accept the attack
			if( !targetCharacter.IsAcceptAttack() ) {
				// Damage fails
				result.OutcomeMode = HitResult.eOutcomeModes.FailByTarget;
			// Else target accepts attack
			} else {
				// Calculate the base damage points
				result.damageReceived = CalculateBaseDamage( sourceCharacter );
				
				// Subtract the target's defense or resistance from the damage
				switch( GetSourceDamageType() ) {
				case eDamageTypes.Physical:
					// Example: power 30 against defense 12 leaves 18; a result below 1 is raised
					// to 1 next.
					result.damageReceived -= targetCharacter.GetDefense();
					break;
				case eDamageTypes.Magical:
					result.damageReceived -= targetCharacter.GetResistance();
					break;
				}
				
				// If damage value is less then one
				if( result.damageReceived < 1 ) {
					// The value is set to 1
					result.damageReceived = 1;
				}
				
				// Adjust the damage depending on the element relation
				result.damageReceived = MathUtil.CastToInt( attributeFactorDamage * result.damageReceived );
				// Adjust the damage depending on the target's weakness
				result.damageReceived = MathUtil.CastToInt( ( 1.0f + targetCharacter.GetItemWeaknessFactor() ) * result.damageReceived );
				
				// If damage value is less then one
				if( result.damageReceived < 1 ) {
					// Set the value to 1
					result.damageReceived = 1;
				}
				
				// Only a player source can mark a double attack; this records the element only and
				// deals no extra damage here.
				if( GetSourceCharacterType() == Character.CharacterType.PLAYER && HeroItem.ShouldDoubleAttack() ) {
					result.doubleAttackElement = GetSourceElement();
				}
			}
		}
		
		// For MAX 999 or MIN -999
		result.damageReceived = MathUtil.CastToRange( result.damageReceived, -maximumNumberPreventDamageMultiplier, maximumNumberPreventDamageMultiplier );
		
		// Set the display type of the result's number
		result.DisplayMode = GetNumberDisplayMode( result );
		
		// If the action succeeded
		if( result.OutcomeMode == HitResult.eOutcomeModes.Success ) {
			// Apply status effects
			ApplyStatusEffects( targetCharacter, result, sourceStatusEffectList );
		}
	}
	
	// Determine the status effects inflicted on the target and build the result message
	protected virtual void ApplyStatusEffects( Character targetCharacter, HitResult result, List< StatusEffectInstance > sourceStatusEffectList ) {
		// For each status effect that the item may inflict
		for( int i = 0; i < sourceStatusEffectList.Count; i++ ) {
			// If the status effect is valid
			if( sourceStatusEffectList[i].IsValid() ) {
				// If the item cannot inflict the status effect due to the character's immune status
				if( targetCharacter.GetStatusImmunity( sourceStatusEffectList[i].effectType ) >= 1.0f ) {
					// Immunity of 1.0 or more blocks an effect outright; below that, IsInflicted
					// decides.
					result.statusIsImmuned.Add( sourceStatusEffectList[i].effectType );
				// Else if the status effect is inflicted to the character
				} else if( targetCharacter.IsInflicted( sourceStatusEffectList[i] ) ) {
					result.statusIsInflicted.Add( sourceStatusEffectList[i].effectType );
				}
			}
		}
		
		// When any effect was resisted, only the immune message is built, even if others were
		// inflicted; those are still applied by ApplyHitResults.
		if( !ListExtensions.IsEmpty( result.statusIsImmuned ) ) {
			// Set result message to failed to inflict status ailments
			result.message = targetCharacter.GetCharacterName() + " " + this.Translate( ET.MessageBattleStatusImmune ) + " ";
			// For each failed status effect
			for( int j = 0; j < result.statusIsImmuned.Count; j++ ) {
				// Add space for message
				if( j > 0 ) {
					// Entries are "name|duration" pairs separated by spaces, and "|!" ends the
					// message; the display side splits on these markers.
					result.message += " ";
				}
				
				// Add name and duration of failed status effect
				result.message += StatusEffectLookup.StatusEffectToString(result.statusIsImmuned[j]) + "|" + StatusEffectFormatter.DurationToString( result.statusIsImmuned[j] );
			}
			
			// Add divider/terminator to end of message
			result.message += "|!";
		// Else if at least one status effect was inflicted successfully
		}else if( !ListExtensions.IsEmpty( result.statusIsInflicted ) ) {
			// Set result message to inflicted status ailments
			result.message = targetCharacter.GetCharacterName() + " " + this.Translate( ET.MessageBattleStatusInflicted ) + " ";
			// For each inflicted status effect
			for( int j = 0; j < result.statusIsInflicted.Count; j++ ) {
				// Add space for message
				if( j > 0 ) {
					result.message += " ";
				}
				
				// Add name and duration of inflicted status effect
				result.message += StatusEffectLookup.StatusEffectToString(result.statusIsInflicted[j]) + "|" + StatusEffectFormatter.DurationToString( result.statusIsInflicted[j] );
			}
			
			// Add divider/terminator to end of message
			result.message += "|!";
		}
	}
	
	// Return which character type the skill belongs to
	public Character.CharacterType GetSourceCharacterType() {
		// If the hero item is not null
		if( HeroItem != null ) {
			// The characterType is player
			return Character.CharacterType.PLAYER;
		}
		// With HeroItem null this returns ENEMY, so Enemy must then be set.
		return Character.CharacterType.ENEMY;
	}
	
	// Return the HeroItem member variable
	public ItemActive GetItem() {
		return HeroItem;
	}
	
	// Return the Enemy member variable
	public EnemyProfile GetEnemy() {
		return Enemy;
	}
	
	// Return whether the HeroItem or Enemy is used as a default attack
	public bool SourceCanAttack() {
		// Branch by source character type
		if( GetSourceCharacterType() == Character.CharacterType.PLAYER ) {
			return HeroItem.IsDefaultAttack();
		}
		return Enemy.IsDefaultAttack();
	}
	
	// Apply the damage, healing and status changes of each result to its character
	protected void ApplyHitResults( ActionResult results ) {
		for( int i = 0; i < results.resultCharacterList.Count; i++ ) {
			HitResult result = results.resultCharacterList[i];
			
			// Sampled before any change so a death is reported only for a target that was active
			// before this hit.
			bool initialActiveValue = result.resultCharacter.IsAlive();
			
			// Zero damage changes neither value.
			if( result.damageReceived > 0 ) {
				result.resultCharacter.TakeDamage( result.damageReceived );
			}
			if( result.damageReceived < 0 ) {
				result.resultCharacter.RecoveryValueChange( -result.damageReceived );
			}
			
			// Removals run before additions, so an effect both removed and inflicted stays on the
			// character.
			for( int j = 0; j < result.statusEffectList.Count; j++ ) {
				result.resultCharacter.RemoveStatus( result.statusEffectList[j] );
			}
			
			for( int j = 0; j < result.statusIsInflicted.Count; j++ ) {
				result.resultCharacter.AddStatusEffect( result.statusIsInflicted[j] );
			}
			
			// Killed is set only when the target goes from active to inactive, never for one already
			// down.
			if( initialActiveValue && !result.resultCharacter.IsAlive() ) {
				result.Killed = true;
			}
		}
	}
	
	// Calculate multiplier based on elements
	protected void CalculateElementRelation( Character targetCharacter, ref float attributeFactorDamage, ref eElementRelations elementRelations ) {
		// A hero target works out its own factor; an enemy target uses its current element against
		// the source element.
		eElements characterElement = GetSourceElement();
		switch( targetCharacter.GetCharacterType() ) {
		case Character.CharacterType.PLAYER:
			((CharacterHero)targetCharacter).CalculateElementFactorDamage( characterElement, ref attributeFactorDamage, ref elementRelations );
			break;
		case Character.CharacterType.ENEMY:
			elementRelations = ElementCalculator.GetElementRelation( characterElement, ((CharacterEnemy)targetCharacter).GetCurrentElement() );
			attributeFactorDamage = ElementCalculator.CalculateElementFactorDamage( elementRelations );
			break;
		}
	}
	
	// Get power value of skill
	protected int CalculateBaseDamage( Character sourceCharacter ) {
		// Get power value of item
		int basePower = 0;
		switch( GetSourceCharacterType() ) {
		case Character.CharacterType.PLAYER:
			// The cast assumes a player source is a CharacterHero.
			basePower = HeroItem.GetAttackPower( (CharacterHero)sourceCharacter );
			break;
		case Character.CharacterType.ENEMY:
			basePower = Enemy.power;
			break;
		}
		
		// Modify with bonus factor
		basePower = MathUtil.CastToInt( ( 1.0f + sourceCharacter.GetDamageBonusFactor() ) * basePower );
		return basePower;
	}
	
	// Determines what the enemyNumber or damageNumber object is going to display
	protected virtual HitResult.eNumberDisplayModes GetNumberDisplayMode( HitResult battleResult ) {
		// For each character type
		switch( GetSourceCharacterType() ) {
		// Zero damage counts as damage for a default attack and as healing otherwise.
		case Character.CharacterType.PLAYER:
			// If damage is dealt, or no damage is dealt and the item or weapon has a default attack
			if( battleResult.damageReceived > 0 || ( battleResult.damageReceived == 0 && HeroItem.IsDefaultAttack() ) ) {
				// display damage number
				return HitResult.eNumberDisplayModes.Damage;
			// Otherwise healing is done
			} else {
				// Display healing number as a special damageNumber
				return HitResult.eNumberDisplayModes.Heal;
			}
		case Character.CharacterType.ENEMY:
			// If damage is dealt, or no damage is dealt and the enemy has a default attack
			if( battleResult.damageReceived > 0 || ( battleResult.damageReceived == 0 && Enemy.IsDefaultAttack() ) ) {
				// display damage number
				return HitResult.eNumberDisplayModes.Damage;
			// Otherwise healing is done
			} else {
				// Display healing number as a special damageNumber
				return HitResult.eNumberDisplayModes.Heal;
			}
		}
		// Don't show a number
		return HitResult.eNumberDisplayModes.NoDisplay;
	}
	
	// Return the element of the attack of player or enemy
	public eElements GetSourceElement() {
		switch( GetSourceCharacterType() ) {
		case Character.CharacterType.PLAYER:
			return HeroItem.GetCurrentElement();
		case Character.CharacterType.ENEMY:
			return Enemy.currentElement;
		}
		// Else return no element
		return eElements.Neutral;
	}
	
	// Return source character
	public Character GetCharacter() {
		return sourceCharacter;
	}
	
	public string GetSourceName() {
		// Branch by sourceCharacterType
		switch( GetSourceCharacterType() ) {
		case Character.CharacterType.PLAYER:
			return HeroItem.GetItemName();
		case Character.CharacterType.ENEMY:
			return Enemy.GetCharacterName();
		}
		return "BAD TYPE";
	}
	
	// Return the damage type (physical or magical) of the HeroItem or Enemy
	public eDamageTypes GetSourceDamageType() {
		// Branch by source character type
		switch( GetSourceCharacterType() ) {
		case Character.CharacterType.PLAYER:
			return HeroItem.GetDamageType();
		case Character.CharacterType.ENEMY:
			return Enemy.damageType;
		}
		return eDamageTypes.Physical;
	}
	
	// Add every status effect to the result's status effect list
	protected void AddAllStatusEffects( HitResult result ) {
		result.statusEffectList.Add( eStatusEffects.Bleeding );
		result.statusEffectList.Add( eStatusEffects.Burning );
		result.statusEffectList.Add( eStatusEffects.Confused );
		result.statusEffectList.Add( eStatusEffects.Cursed );
		result.statusEffectList.Add( eStatusEffects.Dull );
		result.statusEffectList.Add( eStatusEffects.Infested );
		result.statusEffectList.Add( eStatusEffects.Poisoned );
		result.statusEffectList.Add( eStatusEffects.Sick );
		result.statusEffectList.Add( eStatusEffects.Soft );
		result.statusEffectList.Add( eStatusEffects.Stunned );
	}
}
