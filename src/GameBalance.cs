using System;
using UnityEngine;
using Extensions;

public static class GameBalance {

	public static float Damage;
	public static float Health;
	public static float RawDamage;
	public const int	MaxLevel		= 25;		//level cap
	public static int[]	ExperienceTable;
	////These are used to calculate the exp for each player.
	private static float	b_ScaledLevel			= 0f;
	private static float	b_Level					= 0f;
	private static float	b_PlayerLevel1			= 0f;
	private static float	b_PlayerLevelInc		= 0f;
	private static float	b_CampaignMultiplier	= 0f;
	private static float	b_Wealth				= 0f;
	private static float	b_WealthCampMultiplier	= 0f;
	private static int		b_StartingExperience	= 0;
	private static int		b_StartingExpIncrement	= 0;
	private static int		b_ExperienceFactor		= 0;
	private static int		b_StartingGold			= 0;
	private static int		b_StartingGoldIncrement	= 0;
	private static float	b_ExpMin				= 0f;
	private static float	b_ExpMax				= 0f;
	private static float	b_ArmorRating			= 0f;
	private static float	b_MagicResist			= 0f;
	private static float	b_StatusApplyChance		= 0f;
	private static float	b_DodgeChance			= 0f;
	private static float	b_MoveSpeed				= 0f;
	private static float	b_AttackSpeed			= 0f;
	private static float	b_Luck					= 0f;
	
	public static readonly int		RunStartGold		= 800;
	public static readonly float[]	DropChances			= new float[]{ 0.4f, 0.8f };
	public static readonly int[]	PotionValues		= new int[]{ 200, 375 };
	public static readonly int[]	PotionCountMin		= new int[]{ 1, 0 };
	public static readonly int[]	PotionCountMax		= new int[]{ 2, 1 };
	public static readonly int BossGold = 200;
	public static readonly int EliteGold = 20;
	public static readonly int ChestGold = 120;
	private static readonly int		MaxHeroHealth		= 330; //the max health that a hero can get
	public static readonly float	HalfChance			= 0.5f;
	public static readonly float	SmallStep			= 0.1f;
	public static readonly float	MaxRange			= 3f;

	public static void Load( DataReader reader ) {
		////These are used to calculate the exp for each player.
		b_Level					= reader.ReadSingle();
		b_PlayerLevel1			= reader.ReadSingle();
		b_PlayerLevelInc		= reader.ReadSingle();
		b_CampaignMultiplier	= reader.ReadSingle();
		b_Wealth				= reader.ReadSingle();
		b_WealthCampMultiplier	= reader.ReadSingle();
		b_StartingExperience	= reader.ReadInt();
		b_StartingExpIncrement	= reader.ReadInt();
		b_ExperienceFactor		= reader.ReadInt();
		b_StartingGold			= reader.ReadInt();
		b_StartingGoldIncrement	= reader.ReadInt();
		b_ExpMin				= reader.ReadSingle();
		b_ExpMax				= reader.ReadSingle();
		b_ArmorRating			= reader.ReadSingle();
		b_MagicResist			= reader.ReadSingle();
		b_StatusApplyChance		= reader.ReadSingle();
		b_DodgeChance			= reader.ReadSingle();
		b_MoveSpeed				= reader.ReadSingle();
		b_AttackSpeed			= reader.ReadSingle();
		b_Luck					= reader.ReadSingle();
	}
	public static void		UpdateDerivedStats() {
        int	tLevel = ElementCalculator.GetPlayerLevel();
		// Level 3 on difficulty 2 gives 24 + 2 = 26. Difficulty is only added while it is below 8.
		b_ScaledLevel = tLevel * 8f;
		if ( ElementCalculator.HasActiveSave() && ElementCalculator.PlayerInventory.Difficulty < DifficultyLevel.COUNT ) {
			b_ScaledLevel += (float)ElementCalculator.PlayerInventory.Difficulty;
		}
		// Damage = b_Level + b_PlayerLevelInc*level + b_ScaledLevel*b_PlayerLevel1. Campaign2
		// scales it by (1+m) and Campaign3 by (1+2m); other campaigns are unscaled.
		Damage			= b_Level + b_PlayerLevelInc * tLevel + b_ScaledLevel * b_PlayerLevel1;
		if ( ElementCalculator.HasActiveSave() ) {
			switch ( ElementCalculator.PlayerInventory.Campaign ) {
			case SaveData.eCampaigns.Campaign2:{
				Damage		*= 1f + b_CampaignMultiplier;
			}break;
			case SaveData.eCampaigns.Campaign3:{
				Damage		*= 1f + b_CampaignMultiplier * 2f;
			}break;
			}
		}
		Health			= b_Wealth + b_WealthCampMultiplier * b_ScaledLevel;
		// Captured after the campaign scaling, so RawDamage equals Damage once both are divided by
		// 100.
		RawDamage			= Damage;
		Damage			/= 100f;//convert to percentages
		Health			/= 100f;//convert to percentages
		RawDamage			/= 100f;//convert to percentages
		BuildExperienceTable();
	}
	public static int		RollExperience() {
		// The base grows with b_ScaledLevel; for example, start 10, increment 2 and scaled level 26
		// gives 10 + 54 = 64.
		int tExperience = b_StartingExperience + MathUtil.RoundToInt( ( b_ScaledLevel + 1f ) * b_StartingExpIncrement );
		// The factor lies in [0.8, 1.2], so 64 rolls between 51 and 77.
		tExperience = MathUtil.RoundToInt(( 1f + RandomSource.Range( 0f, 4f/10f ) - 2f/10f ) * tExperience );
		return tExperience;
	}
	//builds the experience needed to level up each time
	private static void	BuildExperienceTable() {
		// Sized MaxLevel+2 so that index MaxLevel+1 exists as a zero cap entry.
		ExperienceTable = new int[MaxLevel+2];
		ExperienceTable[0] = 0;//first dude should get 0 exp
		ExperienceTable[1] = 0;//the player you get at level 1 will also start at 0
		ExperienceTable[MaxLevel+1] = 0;//this one is the cap
		for ( int i = 2; i <= MaxLevel; ++i ) {
			// Quadratic growth; with b_ExperienceFactor 10, level 5 needs 250.
			ExperienceTable[i] = b_ExperienceFactor * (i * i);
		}
	}
	/// <summary>
	/// Tier 1 costs b_StartingGold*5; each further tier adds increment*5.
	/// </summary>
	public static int		GetCost( int inTier ) { return (b_StartingGold + (inTier-1)*b_StartingGoldIncrement) * 5; }
	public static int		GetBaseCost() { return b_StartingGold; }
	public static float		Identity( float inValue ) { return inValue; }
	public static float		GetHealth() { return Identity(Health); }
	//hero max health
	public static int	RollHealth( CharacterHero inHero ) { return MathUtil.RoundToInt( GetHealth() * MaxHeroHealth ); }
	//determines the value of the two potion kinds
	public static int		RollPotionValue( ItemPotion.PotionKind inKind ) {
		//make sure that the derived values are up to date
		UpdateDerivedStats();
		// Recomputes derived stats first, so the value reflects the current level and save. Kind
		// indexes PotionValues, so only two kinds are valid.
		return MathUtil.RoundToInt( GetHealth() * PotionValues[(int)inKind] );
	}
	public static int		GetStartingCost() { return b_StartingGold; }
	public static int		GetCostPerLevel() { return b_StartingGoldIncrement; }
	public static float		GetHealthRegen() { return b_ExpMin; }
	public static float		GetManaRegen() { return b_ExpMax; }
	public static float		GetArmorRating() { return b_ArmorRating; }
	public static float		GetMagicResist() { return b_MagicResist; }
	public static float		GetStatusApplyChance() { return b_StatusApplyChance; }
	public static float		GetDodgeChance() { return b_DodgeChance; }
	public static float		GetMoveSpeed() { return b_MoveSpeed; }
	public static float		GetAttackSpeed() { return b_AttackSpeed; }
	public static float		GetLuck() { return b_Luck; }
}
