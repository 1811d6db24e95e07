/*
 * Tests the game as a player sees it. Each test starts its own Game child process, with fresh
 * temporary prefs and cloud files and seed 1. It sends commands such as click, drop, wait and
 * show, and checks the printed screen lines and the [plugin] log lines. Only
 * SecondStart_SendsTheCounterAchievementsOnlyWhatGrew shares files between two processes.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// A round, the clock and pause, the bonuses and the shop.
/// </summary>
public class RoundTests
{
    /// <summary>
    /// Takes the second space-separated token of the Clock/Elapsing line, so "Clock/Elapsing: 0:39
    /// alpha 0.50" gives "0:39" and any alpha part is dropped.
    /// </summary>
    static string Clock(string show)
    {
        return Game.Line(show, "Clock/Elapsing:").Split(' ')[1];
    }

    [Fact]
    public void EasyRound_Solved_ShowsEndGame_AndNextGivesAnotherWord()
    {
        using (var game = new Game()) {
            Assert.Contains("[plugin] ad 0 shown", game.Do("click Play"));
            string word = game.Solve();
            Assert.Equal(4, word.Length);
            // Last holds the output of the final drop, the one that completes the word, and that
            // is where the score is reported.
            Assert.Contains("[plugin] score 3 submitted to leaderboard 0", game.Last);
            string show = game.Do("show");
            Assert.Equal(word.Length, Game.Line(show, "slots:").Split(' ').Count(s => s.EndsWith(":Char_Good")));
            // 2.6 s after the solve the stars are still fading in, with the third at alpha 0.00;
            // three seconds later no alpha remains.
            show = game.Do("wait 2.6") + game.Do("show");
            Assert.Contains("[plugin] ad 1 shown", show);
            Assert.Contains("screen: EndGame (over InGame)", show);
            Assert.Contains("Title/Label: Perfect!", show);
            Assert.Contains("Stars/Star 1/Star [Star_Big] alpha", show);
            Assert.Contains("Stars/Star 3/Star [Star_Big] alpha 0.00", show);
            show = game.Do("wait 3") + game.Do("show");
            Assert.DoesNotContain("alpha", show);
            // From fresh prefs the money reads 13 here, against 10 after the lost round in
            // Clock_TakesStarsAway_ThenTimeIsOver.
            Assert.Contains("Money: 13", show);
            Assert.Contains("Words in a row: 1", show);
            Assert.Contains("Stars Record: 3", show);
            Assert.Contains("Shop/Label: 13", show);
            Assert.Contains("Next/Label: Continue", show);
            game.Do("click Next");
            Assert.Contains("screen: InGame", game.Do("show"));
            Assert.NotEqual(word, game.Solve());
        }
    }

    [Fact]
    public void SecondStart_SendsTheCounterAchievementsOnlyWhatGrew()
    {
        using (var game = new Game()) {
            game.Do("click Play");
            game.Solve();
            Assert.Contains("[plugin] achievement 6 +3", game.Last);
            // quit ends the first process before a second one opens the same prefs and cloud
            // files. Passing the files in keeps the inner Game from deleting them; the outer Game
            // deletes them at the end.
            game.Do("quit");
            using (var again = new Game(prefs: game.Prefs, cloud: game.Cloud)) {
                again.Do("click Play");
                // On this second start Play opens the difficulty screen, so Normal must be picked
                // first.
                again.Do("click Normal");
                again.Solve();
                // The same +3 is reported again rather than a sum over both starts, so what is
                // sent is the growth since the last report.
                Assert.Contains("[plugin] achievement 6 +3", again.Last);
            }
        }
    }

    [Fact]
    public void LaterPlay_OpensDifficulty_HardRoundCountsInHardStats()
    {
        using (var game = new Game()) {
            game.Do("click Play");
            game.Do("back");
            game.Do("click Exit");
            // The first Play goes straight into a round; after going back Home, Play opens the
            // difficulty screen instead.
            Assert.Contains("screen: Difficulty (over Home)", game.Do("click Play") + game.Do("show"));
            game.Do("click Hard");
            int letters = game.Tiles().Length;
            // A hard word has 7 to 10 letters, and Solve must use every loose tile.
            Assert.InRange(letters, 7, 10);
            Assert.Equal(letters, game.Solve().Length);
            game.Do("wait 3");
            // The prefs file holds one tab-separated type, name and value per line; it is checked
            // after a 3 s wait.
            Assert.Contains("int\thard_wins\t1", File.ReadAllText(game.Prefs));
        }
    }

    [Fact]
    public void Drop_ShiftsPlacedTiles_AndATileOutsideStays()
    {
        using (var game = new Game()) {
            game.Do("click Play");
            game.Do("drop C 1");
            // Dropping A on slot 1 while C is there shifts C to slot 2.
            game.Do("drop A 1");
            Assert.Contains("slots: [1]A:Char_Default [2]C:Char_Default [3]_ [4]_", game.Do("show"));
            // Taking A out leaves slot 1 empty, while C stays in slot 2 instead of moving back; A
            // returns to the loose tiles.
            game.Do("out A");
            string show = game.Do("show");
            Assert.Contains("slots: [1]_ [2]C:Char_Default", show);
            Assert.Contains("A", Game.Line(show, "tiles:"));
        }
    }

    [Fact]
    public void Clock_TakesStarsAway_ThenTimeIsOver()
    {
        using (var game = new Game()) {
            game.Do("click Play");
            Assert.Contains("Clock/Elapsing: 0:39", game.Do("show"));
            // Star 3 is off after 10.1 s while Star 2 is still on. Star 1 is off after 30.1 s. The
            // time-up achievement comes with the wait that brings the total to 40.1 s, just past
            // the 0:40 round.
            string show = game.Do("wait 10.1") + game.Do("show");
            Assert.Contains("Clock/Stars/Star 3 [Star_Off]", show);
            Assert.Contains("Clock/Stars/Star 2 [Star_On]", show);
            show = game.Do("wait 20") + game.Do("show");
            Assert.Contains("Clock/Stars/Star 1 [Star_Off]", show);
            string over = game.Do("wait 10");
            Assert.Contains("[plugin] achievement 22 +1", over);
            show = game.Do("show");
            Assert.Contains("Title/Label: Time's up!", show);
            Assert.Contains("Time Over/Total Time/Label: 0:40", show);
            Assert.Contains("Money: 10", show);
            Assert.Contains("Next/Label: New game", show);
            Assert.Contains("int\tnormal_all_loose\t1", File.ReadAllText(game.Prefs));
            Assert.Contains("[plugin] track EndGame/NewGame", game.Do("click Next"));
            // The prefix 0:4 shows that the new round's clock has started over.
            Assert.Contains("Clock/Elapsing: 0:4", game.Do("show"));
        }
    }

    [Fact]
    public void Pause_StopsTheClock_UntilTheGameGoesOn()
    {
        using (var game = new Game()) {
            game.Do("click Play");
            game.Do("wait 5");
            // back opens the pause screen after 5 s of play, and the 20 s waited there must not
            // move the clock.
            game.Do("back");
            string before = Clock(game.Do("show"));
            string show = game.Do("wait 20") + game.Do("show");
            Assert.Contains("screen: Pause (over InGame)", show);
            Assert.Equal(before, Clock(show));
            game.Do("click Sound");
            Assert.Contains("Sound/Background [Btn_SoundOffBlue_Off]", game.Do("show"));
            Assert.Contains("[plugin] other games page opened", game.Do("click Other Games"));
            // Leaving the pause screen hides ad 1 and play goes on, so 10 s later the clock has
            // moved.
            Assert.Contains("[plugin] ad 1 hidden", game.Do("back"));
            show = game.Do("wait 10") + game.Do("show");
            Assert.Contains("screen: InGame", show);
            Assert.NotEqual(before, Clock(show));
            // The pause command schedules the 7-day alert, and after resume the pause screen is
            // up.
            show = game.Do("pause");
            Assert.Contains("[plugin] alert in 7 d 0 h: Notif/7j", show);
            Assert.Contains("screen: Pause", game.Do("resume") + game.Do("show"));
            game.Do("click Exit");
            Assert.Contains("screen: Home", game.Do("show"));
        }
    }

    [Fact]
    public void Bonuses_TakeOneEach_AndRefuseWhileAnotherRunsOrAtZero()
    {
        using (var game = new Game()) {
            game.Do("click Play");
            // Solve drops to 1 and puts a halo on the tiles still to place; clicking a haloed
            // letter places it in its slot and clears every halo.
            game.Do("click Solve");
            string show = game.Do("show");
            Assert.Contains("Solve/Label: 1", show);
            Assert.Contains("C(halo) F(halo) L(halo) A(halo)", show);
            game.Do("click Letter C");
            show = game.Do("show");
            Assert.Contains("[1]C:", show);
            Assert.DoesNotContain("(halo)", show);

            game.Do("drop F 2");
            // Hint marks F in slot 2 as bad for 10 s. Timer, clicked while Hint runs, is refused,
            // so its count stays 2. After 10.5 s both the mark and the hint clock are gone.
            game.Do("click Hint");
            game.Do("click Timer");
            show = game.Do("show");
            Assert.Contains("[2]F:Char_Bad", show);
            Assert.Contains("Bonus Clock: Hint/Label: 10", show);
            Assert.Contains("Timer/Label: 2", show);
            show = game.Do("wait 10.5") + game.Do("show");
            Assert.Contains("[2]F:Char_Default", show);
            Assert.DoesNotContain("Bonus Clock: Hint", show);

            string before = Clock(show);
            // The Timer bonus fades the clock and holds it: unchanged after 30 s, moving again 15
            // s later.
            game.Do("click Timer");
            show = game.Do("wait 30") + game.Do("show");
            Assert.Contains("Timer/Label: 1", show);
            Assert.Contains("Bonus Clock: Timer/Label: 1", show);
            Assert.Contains("alpha", Game.Line(show, "Clock/Elapsing:"));
            Assert.Equal(before, Clock(show));
            show = game.Do("wait 15") + game.Do("show");
            Assert.NotEqual(before, Clock(show));

            // The first Solve takes the last one, to 0, and clicking A uses it. The second Solve,
            // at zero, is refused and no halo appears.
            game.Do("click Solve");
            game.Do("click Letter A");
            game.Do("click Solve");
            show = game.Do("show");
            Assert.Contains("Solve/Label: 0", show);
            Assert.DoesNotContain("(halo)", show);
        }
    }

    [Fact]
    public void Shop_SellsForCoins_OrAsksTheStoreWhichAnswersUnpaid()
    {
        using (var game = new Game()) {
            game.Do("click Play");
            // click Back presses the on-screen button, unlike the back command used elsewhere.
            game.Do("click Back");
            game.Do("click Shop");
            // Buy Solve is paid with coins, which leaves Shop/Label at 0 below.
            Assert.Contains("[plugin] track Shop/Buy/Solve", game.Do("click Buy Solve"));
            string buy = game.Do("click Buy Trio");
            Assert.Contains("[plugin] store dialog: buy ", buy);
            // The store answers unpaid, so the trio adds nothing: the coins stay at 0 and only the
            // coin purchase raised Solve to 3.
            Assert.Contains("(Buy 500 coins), answered unpaid", buy);
            Assert.Contains("[plugin] track InApp/False", buy);
            game.Do("back");
            string show = game.Do("show");
            Assert.Contains("screen: InGame", show);
            Assert.Contains("Shop/Label: 0", show);
            Assert.Contains("Solve/Label: 3", show);
        }
    }
}
