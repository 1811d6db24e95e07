/*
 * Tests of the start screen, run through Game commands. The language comes from the locale given
 * to Game. Startup output and the "show" dump are checked for labels, sprites, reminders and
 * sign-in. Other tests click Home's buttons and popups and check the screen stack and the
 * "[plugin]" lines they print. Preferences such as sound are kept in the prefs file, and a later
 * Game reads them back. Switching the language changes texts and flag, and also the words a round
 * is solved with.
 */
using Xunit;

/// <summary>
/// The start, Home's buttons and popups and languages.
/// </summary>
public class StartTests
{
    /// <summary>
    /// de_DE is not a shipped language, so it gets English texts and flag, and null means no
    /// Partner object is shown at all.
    /// </summary>
    [Theory]
    [InlineData("en_US.UTF-8", "Play/Label: Play", "Flag_en", "Title <512x128>", "Partner <240x100>", "Notif/35j Keep your mind sharp: play a round of WordGame!")]
    [InlineData("fr_FR.UTF-8", "Play/Label: Jouer", "Flag_fr", "Title <480x128>", "Partner <240x120>", "Notif/35j Garde l'esprit vif : fais une partie de WordGame !")]
    [InlineData("de_DE.UTF-8", "Play/Label: Play", "Flag_en", "Title <512x128>", null, "Notif/35j Keep your mind sharp: play a round of WordGame!")]
    public void Home_ShowsTranslatedLabelsAndSprites(string lang, string play, string flag, string title, string partner, string alert)
    {
        using (var game = new Game(lang)) {
            // The reminders are made in the language in force, English where the system's is not shipped.
            Assert.Contains("[plugin] alert in 35 d 0 h: " + alert, game.Startup);
            // A clean start prints no "[engine]" lines.
            Assert.DoesNotContain("[engine]", game.Startup);
            string show = game.Do("show");
            Assert.Contains("screen: Home", show);
            Assert.Contains("App Name: WordGame", show);
            Assert.Contains(play, show);
            Assert.Contains("Language/Icon [" + flag + "]", show);
            Assert.Contains(title, show);
            // Sprite sizes differ per language, for example 512x128 for the English title and
            // 480x128 for the French one.
            if (partner == null) Assert.DoesNotContain("Partner", show);
            else Assert.Contains(partner, show);
            Assert.Contains("Sound/Background [Btn_SoundOn_Off]", show);
            // The very first start asks to sign in.
            Assert.Contains("[plugin] signed in", game.Startup);
            // The icon ends in "On" because the first start signed in.
            Assert.Contains("GameCenter/Icon [playgamesOn]", show);
        }
    }

    [Fact]
    public void HomeButtons_OpenTheirScreens_AndUnknownInputIsReported()
    {
        using (var game = new Game()) {
            // Popups open over Home, and "back" closes them.
            Assert.Contains("screen: Language (over Home)", game.Do("click Language") + game.Do("show"));
            game.Do("back");
            Assert.Contains("screen: Scores (over Home)", game.Do("click GameCenter") + game.Do("show"));
            game.Do("click Close");
            // After Scores is closed, back on Home opens the Quit popup and shows ad 1.
            Assert.Contains("[plugin] ad 1 shown", game.Do("back"));
            Assert.Contains("screen: Quit (over Home)", game.Do("show"));
            Assert.Contains("[plugin] other games page opened", game.Do("click Other Games"));
            // Other Games is clicked while the Quit popup is still open, and No then hides the ad
            // with the popup.
            Assert.Contains("[plugin] ad 1 hidden", game.Do("click No"));
            Assert.Contains("[plugin] more games page opened", game.Do("click More Games"));
            Assert.Contains("[plugin] facebook page opened", game.Do("click Facebook"));
            Assert.Contains("[plugin] share dialog: I'm playing WordGame", game.Do("click Share"));
            Assert.Contains("[plugin] web page opened: Silver Pages", game.Do("click Partner"));
            // An unknown command and an unknown object name give different messages.
            Assert.Contains("unknown command: bogus", game.Do("bogus"));
            Assert.Contains("unknown object: Nothing", game.Do("click Nothing"));
            Assert.Contains("[plugin] track Home/Play", game.Do("click Play"));
            Assert.Contains("screen: InGame", game.Do("show"));
        }
    }

    [Fact]
    public void QuitYes_EndsTheGame()
    {
        using (var game = new Game()) {
            game.Do("back");
            // Yes is the Quit popup's confirm button, opened by back on Home.
            Assert.Contains("the game quits", game.Do("click Yes"));
        }
    }

    [Fact]
    public void Scores_SignInAndOut_FollowTheState()
    {
        using (var game = new Game()) {
            string show = game.Do("click GameCenter") + game.Do("show");
            // The player is signed in from the start, so the button offers Sign out and the
            // Leaderboard label has the signed-in colour.
            Assert.Contains("Google Sign/Label: Sign out", show);
            Assert.Contains("Leaderboard/Label: Leaderboard #F9EED7", show);
            Assert.Contains("[plugin] leaderboards shown", game.Do("click Leaderboard"));
            Assert.Contains("[plugin] signed out", game.Do("click Google Sign"));
            Assert.Contains("GameCenter/Icon [playgames]", game.Do("show"));
            show = game.Do("click GameCenter") + game.Do("show");
            Assert.Contains("Google Sign/Label: Sign in", show);
            // After sign-out the label colour switches to #2B4B5A.
            Assert.Contains("Leaderboard/Label: Leaderboard #2B4B5A", show);
            string click = game.Do("click Achievements");
            Assert.Contains("[plugin] track Scores/Achievements/False", click);
            // Signed out, Achievements is still tracked, with False, but nothing is shown.
            Assert.DoesNotContain("achievements shown", click);
            Assert.Contains("[plugin] signed in", game.Do("click Google Sign"));
        }
    }

    [Fact]
    public void Sound_IsSavedForTheNextStart()
    {
        using (var game = new Game()) {
            game.Do("click Sound");
            Assert.Contains("Sound/Background [Btn_SoundOff_Off]", game.Do("show"));
            game.Do("quit");
            // The new Game reads the same prefs file, so the sound setting persists.
            using (var again = new Game(prefs: game.Prefs))
                Assert.Contains("Sound/Background [Btn_SoundOff_Off]", again.Do("show"));
        }
    }

    [Fact]
    public void Partner_OpensTheSiteOfTheCountry()
    {
        // fr_CA and fr_FR share the French texts but open different partner sites.
        using (var game = new Game("fr_CA.UTF-8"))
            Assert.Contains("Ainés Plus", game.Do("click Partner"));
        using (var game = new Game("fr_FR.UTF-8"))
            Assert.Contains("Douce Saison", game.Do("click Partner"));
    }

    [Fact]
    public void Language_SwitchesTextsFlagAndDictionary()
    {
        using (var game = new Game()) {
            game.Do("click Language");
            Assert.Contains("[plugin] track Language/fr", game.Do("click fr"));
            string show = game.Do("show");
            Assert.Contains("Play/Label: Jouer", show);
            Assert.Contains("Language/Icon [Flag_fr]", show);
            game.Do("click Play");
            // The round must be solvable with the French words once French is chosen.
            Assert.NotNull(game.Solve("fr"));
            game.Do("wait 3");
            // Three seconds after solving, the title shows the French win text.
            Assert.Contains("Title/Label: Parfait !", game.Do("show"));
            game.Do("click Exit");
            game.Do("click Language");
            game.Do("click en");
            Assert.Contains("Play/Label: Play", game.Do("show"));
        }
    }
}
