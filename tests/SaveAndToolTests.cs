/*
 * Tests that drive a Game through text commands and check its replies and files. The first test
 * carries one cloud across four starts, deleting the prefs file in between, so counts must come
 * back from the cloud. The next two read the reports of the "selftest" and "textcheck" commands.
 * The last rebuilds a dictionary with "makedict" and plays a round from it. Tests that edit
 * resources work on a temporary copy from Resources and delete it in a finally block.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Saving and the cloud and the game's own tools.
/// </summary>
public class SaveAndToolTests
{
    [Fact]
    public void SecondStart_WithoutPlayerPrefs_RestoresFromTheCloud()
    {
        using (var game = new Game()) {
            game.Do("click Play");
            game.Solve();
            game.Do("wait 3");
            game.Do("quit");
            // Deleting the prefs file leaves the shared cloud as the only record of this round, so
            // the next start has to restore from it.
            File.Delete(game.Prefs);
            using (var again = new Game(cloud: game.Cloud)) {
                again.Do("click Play");
                string show = again.Do("show");
                // The values 13 and 3 can only come from the cloud, since this start had no prefs.
                Assert.Contains("Shop/Label: 13", show);
                Assert.Contains("Infos/Label Record: 3", show);
                again.Do("back");
                again.Do("click Shop");
                again.Do("click Buy Time");
                again.Do("quit");
            }
            // The prefs are deleted again before the third start, so its counts must also be
            // merged from the cloud.
            File.Delete(game.Prefs);
            using (var third = new Game(prefs: game.Prefs, cloud: game.Cloud)) {
                third.Do("click Play");
                string show = third.Do("show");
                // Each count keeps the larger of the cloud's and the fresh start's.
                Assert.Contains("Timer/Label: 3", show);
                // 13 became 10, so the Buy Time purchase made in the second start reached the
                // cloud.
                Assert.Contains("Shop/Label: 10", show);
                Assert.Contains("Infos/Label Record: 3", show);
                third.Do("quit");
            }
            // The prefs file is kept this time, and Play is expected to open the Difficulty
            // screen.
            using (var fourth = new Game(prefs: game.Prefs, cloud: game.Cloud))
                Assert.Contains("screen: Difficulty", fourth.Do("click Play") + fourth.Do("show"));
        }
    }

    [Fact]
    public void SelfTest_PrintsEachResultOfTheGamesTests()
    {
        using (var game = new Game()) {
            string output = game.Do("selftest");
            // Each result is matched with its leading spaces, so a line checked at the wrong depth
            // fails the test.
            Assert.Contains("My Cloud: 100%  NO RUN", output);
            Assert.Contains("  Cloud Load Save: OK", output);
            Assert.Contains("  Exactly 1: OK", output);
            Assert.Contains("    Has Ads: OK", output);
            Assert.Contains("  Leaderboard Android Id: OK", output);
            Assert.Contains("Plugin Script: ", output);
            Assert.Contains("  On Back Have Analytics: NOPE (HUD, Scores)", output);
        }
    }

    [Fact]
    public void TextCheck_GivesEachLanguagesPercentage()
    {
        using (var game = new Game()) {
            string output = game.Do("textcheck");
            Assert.Contains("en: 100%", output);
            Assert.Contains("fr: 100%", output);
            Assert.Contains("Play/Label: Play", game.Do("show"));
        }
        // A missing key is counted and the later languages still run; the last pair ends the file.
        string dir = Resources(), en = Path.Combine(dir, "Assets/Resources/Languages/string-en.txt");
        // Blocks are separated by blank lines; the "01_word" block is dropped, and OrderBy on a
        // bool is stable and puts false first, so the "yes" block moves to the end.
        var blocks = File.ReadAllText(en).Split("\n\n").Where(b => !b.Contains("\"01_word\"")).OrderBy(b => b.Contains("msgid \"yes\""));
        // TrimEnd makes the file end right after the last block, with no trailing blank line.
        File.WriteAllText(en, string.Join("\n\n", blocks).TrimEnd());
        try {
            using (var game = new Game(dir: dir)) {
                string output = game.Do("textcheck");
                // One missing key out of sixteen gives 15/16, which is 93.75%.
                Assert.Contains("en: 93.75%", output);
                Assert.Contains("fr: 100%", output);
            }
        } finally {
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// Creates a random temp folder with Languages, dict and allcaps under Assets/Resources, and
    /// fills only Languages from Game.Root; the caller must delete the folder.
    /// </summary>
    static string Resources()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string resources = Path.Combine(dir, "Assets", "Resources");
        foreach (string sub in new[] { "Languages", "dict", "allcaps" }) Directory.CreateDirectory(Path.Combine(resources, sub));
        foreach (string f in Directory.GetFiles(Path.Combine(Game.Root, "Assets", "Resources", "Languages")))
            File.Copy(f, Path.Combine(resources, "Languages", Path.GetFileName(f)));
        return dir;
    }

    [Fact]
    public void MakeDict_RebuildsTheDictionaryTheNextRoundReads()
    {
        string dir = Resources(), resources = Path.Combine(dir, "Assets", "Resources");
        // Of these two entries, makedict is expected to keep only one word, upper-cased.
        File.WriteAllText(Path.Combine(resources, "dict", "en.txt"), "j|a|z|z\nA|B\n");
        // Longer files from an earlier build are replaced whole.
        File.WriteAllText(Path.Combine(resources, "allcaps", "en.txt"), "S|T|A|L|E\n");
        File.WriteAllBytes(Path.Combine(resources, "en.bytes"), new byte[4096]);
        try {
            using (var game = new Game(dir: dir)) {
                Assert.Contains("dictionary en: 1 words", game.Do("makedict en"));
                Assert.Equal("J|A|Z|Z\n", File.ReadAllText(Path.Combine(resources, "allcaps", "en.txt")));
                // The 4096-byte stale file must shrink to at most 100 bytes, so the rebuilt data
                // replaces it rather than being written over its start.
                Assert.InRange(new FileInfo(Path.Combine(resources, "en.bytes")).Length, 1, 100);
                game.Do("click Play");
                // The round's tiles are expected to be exactly the letters of the one kept word.
                Assert.Equal(new[] { "A", "J", "Z", "Z" }, System.Linq.Enumerable.OrderBy(game.Tiles(), t => t));
            }
        } finally {
            Directory.Delete(dir, true);
        }
    }
}
