/*
 * Checks that the data tables load, that the lookups used by the screens return known strings, and
 * that the token replacer marks unknown tokens. The second test feeds each table resource to its
 * loader and requires the reader to be exhausted afterwards. The first test shows that GetText
 * follows DefaultLanguage at once, while achievement titles change only after ResetLoaded and
 * LoadAll.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

public class DataTests {
	[Fact]
	public void TablesLoadAndServeWhatTheScreensLookUp() {
		World.Start();

		Assert.Equal("Dwarf Warrior", HeroClasses.GetHeroClassData(HeroClasses.eHeroesClasses.DwarfWarrior).Nickname);
		Assert.Equal(eItemPassiveTypes.Head, PassiveCatalog.GetPassiveType(PassiveCatalog.eItemPassiveClasses.Head_Helmet));
		Treasure chest = TreasureTable.GetTreasure(TreasureTable.eTreasureTypes.DEX, 1);
		Assert.Equal("Trapped Chest", chest.mName);
		Assert.Equal("*H* slips past the blades.", chest.SuccessText);
		Assert.Equal("Friend of the Swamp Witch", AchievementDatabase.FindById(2).Title);
		Assert.Equal("Credits", ScreenBase.GetText(ET.GUI_TM_B_Credits));
		GameOptions.DefaultLanguage = GameOptions.eLanguages.German;
		Assert.Equal("Mitwirkende", ScreenBase.GetText(ET.GUI_TM_B_Credits));
		DataLoader.ResetLoaded();
		DataLoader.LoadAll();
		Assert.Equal("Tierjäger", AchievementDatabase.FindById(1).Title);
	}

	/// <summary>Each table is read to its last line and no further: a record too many or too few shifts every later value.</summary>
	[Fact]
	public void EveryTableFileHoldsExactlyWhatItsLoaderReads() {
		World.Start();
		// Maps each resource name to its loader; Data12 through Data15 go to the four
		// ItemModifiers loaders.
		var loaders = new Dictionary<string, Action<DataReader>> {
			{ "Data01", HeroClasses.Load }, { "Data02", NameFormatter.Load }, { "Data03", TreasureTable.Load },
			{ "Data04", ItemTable.Load }, { "Data05", RollerFactory.Load }, { "Data06", GameBalance.Load },
			{ "Data07", Factions.Load }, { "Data08", Characters.Load }, { "Data09", GameEvents.LoadEvents },
			{ "Data10", ActiveItemCatalog.Load }, { "Data11", PassiveCatalog.Load }, { "Data12", ItemModifiers.LoadFirstSet },
			{ "Data13", ItemModifiers.LoadSecondSet }, { "Data14", ItemModifiers.LoadThirdSet }, { "Data15", ItemModifiers.LoadFourthSet },
			{ "Data16", SkillTable.Load }, { "Data17", StatusEffectLookup.Load }, { "Data18", AchievementDatabase.Load },
		};
		foreach (var table in loaders) {
			DataReader r = new DataReader(((TextAsset)Resources.Load("Data/" + table.Key)).bytes);
			table.Value(r);
			// One more ReadString must throw FormatException, which shows the loader consumed the
			// whole file.
			Assert.Throws<FormatException>(() => r.ReadString());
		}
		// Texts must hold two lines per ET entry once trailing newlines are trimmed; an ET.COUNT
		// of 500 would need 1000 lines.
		string[] texts = Encoding.UTF8.GetString(((TextAsset)Resources.Load("Data/Texts")).bytes).TrimEnd('\n').Split('\n');
		Assert.Equal(2 * (int)ET.COUNT, texts.Length);
	}

	[Fact]
	public void NamesAreFoundByTokenAndUnknownOnesAreMarked() {
		World.Start();

		Assert.Equal("2. Swamp Witch", Characters.GetNPC(Characters.NpcKind.Witch).NameWithNumbers);
		// The *D[...]* and *N[...]* tokens are replaced with names; an unrecognised *X* becomes
		// "#Unknown Var!".
		string text = "*D[Crypt]* / *N[Golem]* / *X*";
		DataLoader.ReplaceTokens(ref text, null, null);
		Assert.Equal("Stone Crypt / Stone Golem / #Unknown Var!", text);
	}
}
