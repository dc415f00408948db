/*
 * Switches to each configured language in turn and reinitialises the game. For each one it checks
 * that a common word is valid, that a nonsense string is not, and that the live letter bag matches
 * the language's table.
 */
using System.Linq;
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void EveryLanguageReadsItsWordListAndFillsItsBag()
	{
		ToMainMenu();
		var common = new[] { "maison", "house", "casa", "casa", "haus", "casa", "huis" };
		var languages = gm.gameData.languageDB.languages;
		Assert.Equal(new[] { "fr-FR", "en-US", "es-ES", "pt-PT", "de-DE", "it-IT", "nl-NL" }, languages.Select(l => l.culture));
		for (int i = 0; i < languages.Count; i++)
		{
			gm.options.gameLanguage = i;
			gm.InitGame();
			Assert.True(gm.party.IsWordValid(common[i]), common[i]);
			Assert.False(gm.party.IsWordValid("qxzjvw"));
			// Each table row with a count z above zero becomes (letter index x, points y, count
			// z). The live bag is grouped the same way, so both sides are ordered by letter index.
			var rows = languages[i].letterBag.myBag.letters.Where(r => r.z > 0).Select(r => (r.x, r.y, r.z));
			var tiles = gm.party.letterBag.bag.GroupBy(l => (l.indexOfLetter, l.points)).Select(g => (g.Key.indexOfLetter, g.Key.points, g.Count()));
			Assert.Equal(rows.OrderBy(r => r.x), tiles.OrderBy(t => t.indexOfLetter));
		}
	}
}
