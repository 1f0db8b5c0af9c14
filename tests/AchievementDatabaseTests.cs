/*
 * Loads two achievement records from newline-separated text, then checks the count and that each
 * title's *V* or *V2* token becomes the expected number.
 */
using System.Text;
using Xunit;

public class AchievementDatabaseTests {
	[Fact]
	public void AchievementTitlesResolveTheirValueToken() {
		World.Start();
		string text = string.Join("\n", "2",
			"7", "Walker", "2", "3", "30", "Clear dungeons.", "Dungeons leeren.", "*V* Dungeons", "*V* Verliese",
			"9", "Drinker", "6", "0", "12", "30", "Drink.", "Trinken.", "*V2* Drinks", "*V2* Drinks");
		AchievementDatabase.Load(new DataReader(Encoding.UTF8.GetBytes(text)));

		Assert.Equal(2, AchievementDatabase.GetCount());
		Assert.Equal("3 Dungeons", AchievementDatabase.FindById(7).Title);
		Assert.Equal("12 Drinks", AchievementDatabase.FindById(9).Title);
	}
}
