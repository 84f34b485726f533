/*
 * Checks the game's start: the timed disclaimer, gamma correction stored in player prefs and
 * applied by the menu, the sliding menu panels, the new-game intro, and chapter buttons unlocked
 * by saved keys. It also covers the language dropdown, quitting and the menu's external link. Each
 * test starts a fresh scene with or without preset keys, drives it with script steps, and reads
 * scene names, object states and printed lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

namespace Tests
{
    /// <summary>Boot, gamma, the main menu, new game, chapters, language, quit and links.</summary>
    public class StartTests
    {
        /// <summary>
        /// Reads the gamma vector from the menu volume's colour grading, which is where the stored
        /// gamma setting ends up.
        /// </summary>
        static Vector4 MenuGamma() => Game.One<UIManagerMainMenu>().volume.profile.GetSetting<ColorGrading>().gamma.value;

        /// <summary>
        /// At 2.8 seconds the disclaimer is still showing, and by 3.2 seconds the scene has
        /// changed, which brackets the three-second hand-off.
        /// </summary>
        [Fact]
        public void Disclaimer_goes_to_the_gamma_screen_after_three_seconds()
        {
            using var game = new Game("Disclaimer");
            game.Do("wait 2.8");
            Assert.Equal("Disclaimer", game.Scene);
            game.Do("wait 0.4");
            Assert.Equal("Gamma Correction", game.Scene);
        }

        [Fact]
        public void Gamma_set_on_the_slider_is_stored_and_applied_by_the_menu()
        {
            using var game = new Game("Gamma Correction");
            game.Do("wait 0.1");
            // Coming from boot, the screen has only Done; Back is hidden.
            Assert.False(Game.Named("BackButton").activeSelf);
            game.Do("call GammaSlider.value 0.4", "click DoneButton", "wait 1.6");
            Assert.Equal(0.4f, PlayerPrefs.GetFloat("GammaCorrection"));
            Assert.Equal("Main Menu", game.Scene);
            // The menu is given a frame to apply the stored value.
            game.Do("wait 0.1");
            // w is the stored offset; x, y and z stay the scene's own.
            Assert.Equal(new Vector4(1, 0.95f, 0.9f, 0.4f), MenuGamma());
        }

        [Fact]
        public void Gamma_from_the_menu_goes_back_to_the_options_panel()
        {
            using var game = new Game("Main Menu");
            // Opened from the menu, the gamma screen shows Back instead of Done.
            game.Do("wait 0.1", "call UIManagerMainMenu.GammaMenu", "wait 0.1");
            Assert.True(Game.Named("BackButton").activeSelf);
            Assert.False(Game.Named("DoneButton").activeSelf);
            game.Do("click BackButton", "wait 1.6", "wait 0.1");
            Assert.Equal("Main Menu", game.Scene);
            // Back returns with the options panel slid into view at x -600, and the OpenOptions
            // key is reset to 0.
            Assert.Equal(new Vector2(-600, 0), Game.Named("OptionsPanel").GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal(0, PlayerPrefs.GetInt("OpenOptions"));
        }

        /// <summary>
        /// The shown panel sits at (-600, 0). Showing saved games pushes the episodes panel up to y
        /// 1200, and going back moves the credits panel down to y -1200. The main buttons move out
        /// to x -1600 while another panel is shown. Each slide is given 1.3 seconds.
        /// </summary>
        [Fact]
        public void Menu_panels_slide_in_and_back()
        {
            using var game = new Game("Main Menu");
            Vector2 At(string panel) => Game.Named(panel).GetComponent<RectTransform>().anchoredPosition;
            game.Do("wait 0.1", "call UIManagerMainMenu.EpisodePanelShow", "wait 1.3");
            Assert.Equal(new Vector2(-600, 0), At("EpisodesPanel"));
            Assert.Equal(new Vector2(-1600, 0), At("MainButtonsPanel"));
            game.Do("call UIManagerMainMenu.SavedPanelShow", "wait 1.3");
            Assert.Equal(new Vector2(-600, 0), At("SavedPanel"));
            Assert.Equal(new Vector2(-600, 1200), At("EpisodesPanel"));
            game.Do("call UIManagerMainMenu.BackToMainMenu", "call UIManagerMainMenu.CreditsPanelShow", "wait 1.3");
            Assert.Equal(new Vector2(-600, 0), At("CreditsPanel"));
            game.Do("call UIManagerMainMenu.BackToMainMenu", "wait 1.3");
            Assert.Equal(new Vector2(-600, 0), At("MainButtonsPanel"));
            Assert.Equal(new Vector2(-600, -1200), At("CreditsPanel"));
        }

        [Fact]
        public void New_game_types_the_intro_and_goes_on_with_keys_to_the_first_scene()
        {
            using var game = new Game("Main Menu");
            // New game stores FromMenu 1 and loads the intro at once.
            game.Do("wait 0.1", "call UIManagerMainMenu.NewGame", "wait 0.1");
            Assert.Equal("EP4 Intro", game.Scene);
            Assert.Equal(1, PlayerPrefs.GetInt("FromMenu"));
            game.Do("wait 2");
            Assert.True(game.Printed("[text] Title: EP4_Title"));
            Assert.True(game.Printed("[text] StoryText1: EP4_Story1"));
            game.Do("key Space");
            Assert.True(game.Printed("[text] StoryText2: EP4_Story2"));
            // Two more Space presses pass the last story text and load the first scene.
            game.Do("key Space", "key Space");
            Assert.Equal("First Scene", game.Scene);
        }

        [Fact]
        public void Intro_story_text_goes_on_by_itself_after_its_time()
        {
            using var game = new Game("EP4 Intro");
            // Two seconds in, the second text has not appeared yet; by sixty seconds it has, with
            // no key pressed.
            game.Do("wait 2");
            Assert.False(game.Printed("[text] StoryText2: EP4_Story2"));
            game.Do("wait 60");
            Assert.True(game.Printed("[text] StoryText2: EP4_Story2"));
        }

        [Fact]
        public void Chapter_buttons_show_from_their_key_or_a_later_one()
        {
            // With no keys stored, none of the chapter buttons show.
            using (var game = new Game("Main Menu"))
            {
                game.Do("wait 0.1");
                Assert.DoesNotContain(new[] { "BillyButton", "FirstNightButton", "AbandonedButton" }, n => Game.Named(n).activeSelf);
            }
            using (var game = new Game("Main Menu", ("SmokeWoods", 1)))
            {
                game.Do("wait 0.1");
                // SmokeWoods alone shows its own button and both earlier ones, but none of the
                // later ones.
                Assert.All(new[] { "BillyButton", "FirstNightButton", "SmokeWoodsButton" }, n => Assert.True(Game.Named(n).activeSelf));
                Assert.All(new[] { "Seq4Button", "SomethingStrangeButton", "LostHikerButton", "AbandonedButton" }, n => Assert.False(Game.Named(n).activeSelf));
                game.Do("click SmokeWoodsButton", "wait 0.1");
                Assert.Equal("Watchtower", game.Scene);
                Assert.Equal(WatchTowerManager.Seq.Seq3, Game.One<WatchTowerManager>().seq);
                // A chapter started from the menu keeps the tower's test mode off.
                Assert.False(Game.One<TestingWatchTower>().inTestMode);
            }
        }

        [Fact]
        public void Seq4_chapter_goes_through_its_intro_from_the_menu()
        {
            // FromMenu 0 is preset, and the Seq4 chapter still passes through its own intro scene.
            using var game = new Game("Main Menu", ("Seq4", 1), ("FromMenu", 0));
            game.Do("wait 0.1", "click Seq4Button", "wait 0.1");
            Assert.Equal("Seq 4 Intro", game.Scene);
            // Three Space presses step through the intro into the tower at Seq4.
            game.Do("wait 2", "key Space", "key Space", "key Space", "wait 0.1");
            Assert.Equal("Watchtower", game.Scene);
            Assert.Equal(WatchTowerManager.Seq.Seq4, Game.One<WatchTowerManager>().seq);
            Assert.False(Game.One<TestingWatchTower>().inTestMode);
        }

        [Fact]
        public void Test_mode_of_the_menu_unlocks_every_chapter()
        {
            using var game = new Game("Main Menu");
            // Test mode is set before the first frame, so even the last chapter's button shows
            // with no keys stored.
            Game.One<TestingMainMenu>().inTestMode = true;
            game.Do("wait 0.1");
            Assert.True(Game.Named("AbandonedButton").activeSelf);
        }

        [Fact]
        public void Language_choice_sets_the_locale_and_its_translator_credit()
        {
            using var game = new Game("Main Menu");
            // Dropdown entry 2 is German, and it shows a translator credit.
            game.Do("wait 0.1", "call LanguageDropdown.value 2", "wait 0.1");
            Assert.Equal("de", LocalizationSettings.SelectedLocale.Identifier.Code);
            Assert.True(game.Printed("[text] TranslationCreditsText: Translation credits (German)"));
            // Entry 7 is Japanese, and the credit block is hidden.
            game.Do("call LanguageDropdown.value 7", "wait 0.1");
            Assert.Equal("ja", LocalizationSettings.SelectedLocale.Identifier.Code);
            Assert.False(Game.Named("TranslationCredits").activeSelf);
        }

        [Fact]
        public void Quit_ends_the_game_and_links_open()
        {
            using var game = new Game("Main Menu");
            game.Do("wait 0.1", "call UIManagerMainMenu.Twitter");
            Assert.Equal("https://twitter.com/exampledev", Application.openedURLs.Last());
            // Quit ends the player run instead of changing the scene.
            game.Do("call UIManagerMainMenu.Quit");
            Assert.True(game.Player.Ended);
        }
    }
}
