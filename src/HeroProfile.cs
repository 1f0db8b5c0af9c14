/*
 * Holds a hero's base data: class, race, gender, nickname, starting stats, wealth, renown, active
 * and passive item choices, and item groups; the constructor sets only the identity fields, the
 * nickname and the group slots.
 */
using System.Collections.Generic;
using Extensions;

public class HeroProfile {
	//base data
	public HeroClasses.eHeroesClasses	HeroClass;
	public eGender						Gender;
	public HeroClasses.eRaces			Race;
	public string						Nickname;
	public List<string>					Tags;
	public List<List<string>>			ItemGroups;
	public int		BaseHitPoints;
	public int		BaseMana;
	public int		BaseStamina;
	public int		Wealth;
	public int		Renown;
	public ActiveItemCatalog.eItemActiveClasses PrimaryActive;
	public ActiveItemCatalog.eItemActiveClasses SecondaryActive;
	public PassiveCatalog.eItemPassiveClasses FirstPassive;
	public PassiveCatalog.eItemPassiveClasses SecondPassive;
	public PassiveCatalog.eItemPassiveClasses ThirdPassive;

	public HeroProfile( HeroClasses.eHeroesClasses inClass, HeroClasses.eRaces inRace, eGender inGender ) {
		HeroClass = inClass;
		Gender = inGender;
		Race = inRace;
		Nickname = string.Empty;
		ItemGroups = new List<List<string>>();
		// Ten null slots let groups be set by index 0 to 9; readers must check a slot for null
		// before using it.
		for ( int i = 0; i < 10; ++i ) {
			ItemGroups.Add ( null );
		}
	}
}
