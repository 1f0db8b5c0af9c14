/*
 * Game-wide enums for scenes, status effects, elements, hero values and attributes, item kinds,
 * gender, damage types, element relations, directions, difficulty slots, quality and target
 * ranges. Where an enum ends in COUNT, that member sits after the last real value, so its integer
 * value equals the number of real members and can size arrays or bound loops.
 */
using UnityEngine;

public enum eScenes {
	eSceneSplashscreen,
	eSceneTitleMenu,
	eSceneCredits,
	eSceneTavern,
	eSceneTown,
	eSceneTemple,
	eSceneLibrary,
	eSceneInventory,
	eSceneOverland,
	eSceneBattle,
	eSceneRoomTreasure,
	eSceneGraveyard,
	eSceneProgress,
	/// <summary>
	/// COUNT is 13 here, one past eSceneProgress.
	/// </summary>
	COUNT,
}

public enum eStatusEffects {
	None,
	Barreled,
	Bleeding,
	Blessed,
	Burning,
	Concealed,
	Confused,
	Cursed,
	Dull,
	Frenzied,
	Hard,
	Infested,
	Poisoned,
	Sick,
	Soft,
	Stunned,
	Witty,
	/// <summary>
	/// COUNT is 17, and None is counted among them.
	/// </summary>
	COUNT,
}

public enum eElements {
	Neutral,
	Phoenix,
	Griffon,
	Wyrm,
	Leviathan,
}

public enum eHeroValues {
	PWR,
	ACC,
	MAG,
	SPR,
	DefPhy,
	DefMag,
}

public enum eItemTypes {
	Active,
	Passive,
	Potion,
}

public enum eItemActiveTypes {
	Weapon,
	Spell,
	Prayer,
	Unique,
	Skill,
	/// <summary>
	/// COUNT is 5, one past Skill.
	/// </summary>
	COUNT,
}

public enum eItemPassiveTypes {
	Body,
	Head,
	Trinket,
	COUNT,
}

public enum eGender {
	Male,
	Female,
}

public enum eDamageTypes {
	Physical,
	Magical,
}

public enum eElementRelations {
	Neutral,
	Strong,
	Weak,
	Absorb,
}

public enum eDirections {
	Right,
	Left,
}

public enum eHeroAttributes
{
	LIF,
	STR,
	DEX,
	INT,
	FAI,
	/// <summary>
	/// COUNT is 5, one past FAI.
	/// </summary>
	COUNT,
}

public enum DifficultyLevel {
	Slot0,
	Slot1,
	Slot2,
	Slot3,
	Slot4,
	Slot5,
	Slot6,
	Slot7,
	/// <summary>
	/// COUNT is 8, one past Slot7.
	/// </summary>
	COUNT,
}

public enum Quality {
	Quality0,
	Quality1,
	Quality2,
	Quality3,
}

public enum TargetRange {
	TARGETOTHERPARTYRELATIVE,
	TARGETOTHERPARTYRANDOM,
	TARGETSAMEPARTYRELATIVE,
	TARGETSAMEPARTY,
	TARGETSAMEPARTYRANDOMRELATIVE,
	SINGLEBUFF,
	ENTIREPARTY,
	ENTIREENEMYPARTY,
	BODYSWAP,
}
