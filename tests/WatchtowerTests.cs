/*
 * Checks the watchtower's objects outside any one night's story: carried items, generator,
 * switches, door, boards, stove, the computer's login, report form, terminal, videos and zombie
 * game, and the phone, binoculars, compass, spray and anemometer. It also checks the developer
 * start. Most tests begin from Inside, which plays the first night's arrival from the menu, or
 * from LoggedIn, which adds the computer's boot and login. The report test borrows NightsTests'
 * weather and report steps, so its order matters: the weather is read before the form is filled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>What the watchtower always offers, whatever the night.</summary>
    public class WatchtowerTests
    {
        /// <summary>
        /// The three lookups are expression-bodied, so each read searches again and follows the
        /// current scene.
        /// </summary>
        static WatchTowerManager Tower => Game.One<WatchTowerManager>();
        static ComputerManager Pc => Game.One<ComputerManager>();
        static ItemPickUp Hands => Game.One<ItemPickUp>();

        /// <summary>The first night from the menu: the generator started, up the stairs, the door unlocked and open, in through it, the bag put down.</summary>
        static Game Inside(Game game = null) => (game ?? new Game("Watchtower", ("FromMenu", 1))).Do("wait 10", "move Generator", "click Generator", "wait 4",
            "move TowerDoor", "click TowerDoor", "wait 0.5", "click TowerDoor", "wait 1.5", "hold W 1", "key G", "wait 1");

        /// <summary>At the computer, booted and logged in.</summary>
        static Game LoggedIn() => Inside().Do("move Computer", "click Computer", "wait 16", "click PasswordField", "type ironbark11", "key Return", "wait 12");

        [Fact]
        public void Items_are_picked_up_held_and_thrown_and_the_flashlight_switches()
        {
            // The player has come up the trail with the flashlight in hand.
            using var game = Inside();
            // The player arrives from the trail already holding the flashlight.
            Assert.True(Hands.inHandFlashlight);
            // F switches the held flashlight, turning its light object on with it.
            game.Do("key F");
            Assert.True(Hands.flashLight.isOn && Hands.flashLight.lightComp.activeSelf);
            // G drops the held flashlight; switched off first, it stays off on the floor.
            game.Do("key F", "key G", "wait 1");
            Assert.False(Hands.flashLight.isOn);
            Assert.False(Hands.inHandFlashlight);
            game.Do("move Flashlight", "click Flashlight");
            Assert.True(Hands.inHandFlashlight);
            game.Do("move Compass", "click Compass");
            // Picking up the compass sets both the general and the compass flag.
            Assert.True(Hands.inHand && Hands.inHandCompass);
            // While the compass is held, the gas can is not picked up.
            game.Do("click GasCan");
            Assert.False(Hands.inHandGas);
            game.Do("key G", "wait 1");
            Assert.False(Hands.inHandCompass);
            // A thrown item is unparented from the hand.
            Assert.Null(Game.Named("Compass").transform.parent);
            // Thrown, it lands on the cabin's floor.
            Assert.InRange(Game.Named("Compass").transform.position.y, 10f, 10.5f);
            // Out on the balcony facing the woods, a throw lands in front of the player.
            game.Do("move Compass", "click Compass", "move BalconyEdge", "look LakeTrail", "key G", "wait 2");
            // The projection of the compass offset onto the flattened camera facing must exceed 1.
            // That vector's length is at most 1, so this puts the compass over a unit ahead of the
            // player.
            var player = GameManager.instance.playerFP.transform.position;
            var facing = GameManager.instance.fpCamera.transform.forward;
            Assert.True(Vector3.Dot(Game.Named("Compass").transform.position - player, new Vector3(facing.x, 0, facing.z)) > 1);
        }

        [Fact]
        public void Tower_generator_key_door_switches_and_window_boards_work()
        {
            using var game = new Game("Watchtower", ("FromMenu", 1));
            // Without the generator, the shed switch lights nothing.
            game.Do("wait 10", "move ShedSwitch", "click ShedSwitch");
            Assert.False(Tower.isShedLightOn);
            game.Do("move Generator", "click Generator", "wait 4");
            Assert.True(Tower.isGeneratorOn);
            game.Do("move ShedSwitch", "click ShedSwitch", "wait 0.5");
            // The expected angle follows whichever state the switch is in (6.825 on, 318.913 off),
            // so the check is that the rotation matches the flag, not a fixed state.
            Assert.Equal(Tower.isShedLightOn ? 6.825f : 318.913f, Tower.lightSwitchShed.transform.localEulerAngles.y, 1);
            game.Do("click ShedSwitch", "wait 0.5");
            Assert.Equal(Tower.isShedLightOn ? 6.825f : 318.913f, Tower.lightSwitchShed.transform.localEulerAngles.y, 1);
            // The first door click unlocks it with the key sound but leaves it shut; the second
            // click, after the boards, opens it.
            game.Do("move TowerDoor", "click TowerDoor");
            Assert.True(game.Printed("[audio] keyAS: keyAS"));
            Assert.False(Tower.isDoorOpen);
            game.Do("move EastBalcony", "click WindowBoardEast", "wait 1");
            // Board index 0 is the east window's, opened and closed by the same click.
            Assert.True(Tower.towerSunBlinds[0].isOpen);
            game.Do("click WindowBoardEast", "wait 1");
            Assert.False(Tower.towerSunBlinds[0].isOpen);
            game.Do("move TowerDoor", "click TowerDoor", "wait 1.5");
            Assert.True(Tower.isDoorOpen);
            // Inside, the music radio, turned on, starts with its first song.
            game.Do("hold W 1", "move TowerRadio", "click TowerRadio");
            Assert.False(Tower.radio.isStopped);
            // A freshly started music radio is at clip index 0.
            Assert.Equal(0, Tower.radio.currentClip);
        }

        [Fact]
        public void Stove_lights_only_once_gas_is_poured_on_its_wood()
        {
            // The fourth night starts outside with no stove work done, so the wood is carried up
            // first.
            using var game = new Game("Watchtower", ("FromMenu", 1), ("StartSeq", 4)).Do("wait 12", "move WoodStore", "click WoodStore", "wait 1",
                "move TowerDoor", "click TowerDoor", "wait 1.5", "hold W 1");
            game.Do("move StoveDoor", "click StoveDoor", "wait 1", "click StoveWoodSpot", "wait 1");
            Assert.True(Tower.woodInStove);
            // Drop, take the matchbox, open it with Mouse1, strike with Mouse0.
            string[] strike = { "key G", "wait 1", "move Matchbox", "click Matchbox", "move LightSwitch", "move StoveDoor", "look StoveWoodSpot", "mouse 1", "wait 1", "mouse 0", "wait 2" };
            game.Do(strike);
            // A match on dry wood gives NeedGas and no fire.
            Assert.True(game.Printed("[text] SubtitleText: NeedGas"));
            Assert.False(Tower.fireLit);
            // Holding Mouse0 for 1.5 seconds empties the gas onto the wood.
            game.Do("key G", "wait 1", "move GasCan", "click GasCan", "move LightSwitch", "move StoveDoor", "look StoveWoodSpot", "hold Mouse0 1.5");
            Assert.True(Tower.gasOnWood);
            // The box was left open, so picking it up strikes a match at once; the next needs a second.
            game.Do(strike.Where(line => line != "mouse 1").ToArray());
            // The fire lights once gas is on the wood and a match is struck.
            Assert.True(Tower.fireLit);
            Assert.True(game.Printed("[audio] fireAS: fireAS"));
        }

        [Fact]
        public void Computer_boots_and_takes_only_the_right_password()
        {
            // Sixteen seconds carry the boot screen up to the password field.
            using var game = Inside().Do("move Computer", "click Computer", "wait 16");
            Assert.Equal(WatchTowerManager.State.InComputer, Tower.state);
            Assert.True(game.Printed("[text] azcText: initializing AZC..."));
            // A wrong password shows the error and leaves the login unfinished.
            game.Do("click PasswordField", "type hunter2", "key Return");
            Assert.True(Pc.wrongPassword.activeSelf);
            Assert.False(Pc.passwordEntered);
            // The mistake is typed away.
            for (int i = 0; i < "hunter2".Length; i++) game.Do("key Backspace");
            // After the right password, twelve seconds carry the computer through to the desktop.
            game.Do("type ironbark11", "key Return", "wait 12");
            Assert.True(Pc.bootUpDone);
            Assert.True(Pc.desktopParent.activeSelf);
            Assert.True(game.Printed("[text] smileText: Startup"));
        }

        [Fact]
        public void Report_form_refuses_empty_or_wrong_entries_and_files_the_right_one()
        {
            // The weather is read before login so that Report, built on the next lines, finds the
            // last thermometer and anemometer lines.
            using var game = Inside().Do(NightsTests.ReadWeather).Do("move Computer", "click Computer", "wait 16", "click PasswordField", "type ironbark11", "key Return", "wait 12");
            // Submitting an empty form plays the error and marks the temperature field.
            game.Do("call ComputerManager.OpenFormWindow", "wait 0.5", "call ComputerManager.CheckSubmit", "wait 1");
            Assert.True(game.Printed("[audio] errorAS: errorAS"));
            Assert.True(Pc.tempEmpty.activeSelf);
            // The temperature and wind as read, in the wrong weather.
            game.Do(NightsTests.Report(game, 1)[6..16]);
            game.Do("wait 1");
            Assert.True(game.Printed("[text] SubtitleText: RightWeatherCondition"));
            Assert.False(Tower.reportDone);
            // Only the weather is changed to type 2; the other fields keep their values and the
            // form is accepted.
            game.Do("call WeatherCondition.value 2", "call ComputerManager.CheckSubmit", "wait 1");
            Assert.True(Tower.reportDone);
            Assert.Equal("Lookout", Pc.inputname.text);
        }

        [Fact]
        public void Terminal_answers_its_commands_and_refuses_unknown_ones()
        {
            using var game = LoggedIn();
            game.Do("call ComputerManager.OpenTerminalWindow", "wait 0.5");
            // Four commands go in, in mixed case: "chkupd" is answered like an upper-case command,
            // and FOO gets the unrecognised reply. Each command prints a cloned line.
            foreach (var command in new[] { "HELP", "chkupd", "CHKVER", "FOO" }) game.Do("type " + command, "key Return", "wait 0.5");
            Assert.True(game.Printed("[text] available(Clone): Console_available"));
            Assert.True(game.Printed("[text] noUpdate(Clone): Console_noUpdate"));
            Assert.True(game.Printed("[text] packageBeforeupdate(Clone): Console_packageBeforeupdate"));
            Assert.True(game.Printed("[text] commandNotRecognised(Clone): Console_commandNotRecognised"));
            // EXIT closes the terminal window.
            game.Do("type EXIT", "key Return", "wait 1");
            Assert.False(Pc.terminalWindow.activeSelf);
        }

        [Fact]
        public void Video_played_to_the_end_unlocks_its_achievement()
        {
            using var game = LoggedIn();
            // After five seconds of play and a three-second pause, the slider sits between 0.4 and
            // 0.6 and no achievement has fired.
            game.Do("call ComputerManager.OpenVideoWindow", "wait 5", "call ComputerManager.PauseVideo", "wait 3");
            Assert.False(game.Printed("[achievement] TOPOFTHEMORNIN"));
            Assert.InRange(Pc.videoSlider.value, 0.4f, 0.6f);
            game.Do("call ComputerManager.PlayVideo", "wait 6");
            // Six more seconds of play finish the video and unlock the achievement.
            Assert.True(game.Printed("[achievement] TOPOFTHEMORNIN"));
            // A desktop video's slider, set by the player, seeks its video there.
            game.Do("call ComputerManager.OpenVideoWindowPlant", "wait 1", "call VideoSliderPlant.value 0.5");
            // A slider value of 0.5 lands the plant video on frame 150 to 152.
            Assert.InRange(Game.Named("VideoPlayerPlant").GetComponent<UnityEngine.Video.VideoPlayer>().frame, 150, 152);
        }

        [Fact]
        public void Zombie_game_plays_scores_ends_and_restarts()
        {
            using var game = LoggedIn();
            // The zombie game loads as its own scene and starts in its menu.
            game.Do("call ComputerManager.OpenZombieGameWindow", "wait 1");
            Assert.Equal("Zombie Game", game.Scene);
            var minigame = MinigameManager.instance;
            Assert.True(minigame.inMenu);
            game.Do("call ComputerManager.Play", "wait 0.2");
            Assert.False(minigame.inMenu);
            game.Do("click Head", "wait 0.5");
            // One head click scores 15 points, and the score text shows it.
            Assert.Equal(15, minigame.score);
            Assert.True(game.Printed("[text] ScoreText: 15"));
            // Twelve seconds without play end the round.
            game.Do("wait 12");
            Assert.True(game.Printed("[text] ZombieGameOver: Zombie_GameOver"));
            Assert.False(minigame.isPlaying);
            game.Do("call ComputerManager.Restart", "wait 0.2");
            Assert.True(minigame.isPlaying);
            // Restart resets the score to 0 and plays again.
            Assert.Equal(0, minigame.score);
            game.Do("call ComputerManager.ZombieFullScreen");
            Assert.True(minigame.isFullScreen);
            // Escape leaves full screen.
            game.Do("key Escape");
            Assert.False(minigame.isFullScreen);
        }

        [Fact]
        public void Escape_opens_the_phone_pausing_the_game_and_clears_the_badge()
        {
            using var game = Inside();
            // In the cabin the phone has a bar of signal.
            Assert.Equal(Phone.NetworkStatus.Bar1, GameManager.instance.phone.networkStatus);
            // A notification raised directly lights the badge before the phone is opened.
            GameManager.instance.notifSystem.CreateNotif(1, null);
            Assert.True(GameManager.instance.notifSystem.badge.activeSelf);
            // The new message shows once the phone is open.
            Assert.False(game.Printed("[text] Message1_0: Message1_0"));
            game.Do("key Escape");
            // Opening the phone pauses the game, shows the message and clears the badge.
            Assert.True(game.Printed("[text] Message1_0: Message1_0"));
            Assert.True(GameManager.instance.isPaused);
            Assert.True(GameManager.instance.phone.phoneCanvas.activeSelf);
            Assert.False(GameManager.instance.notifSystem.badge.activeSelf);
            // Paused, the player does not walk.
            var at = GameManager.instance.playerFP.transform.position;
            game.Do("hold W 1");
            // Holding W while paused leaves the player exactly where they were.
            Assert.Equal(at, GameManager.instance.playerFP.transform.position);
            game.Do("key Escape");
            Assert.False(GameManager.instance.isPaused);
            // The first close in the tower tells there is no reception.
            Assert.True(game.Printed("[text] SubtitleText: NoReception"));
        }

        [Fact]
        public void Binoculars_zoom_while_raised_the_compass_opens_and_the_spray_sprays()
        {
            using var game = new Game("Watchtower", ("FromMenu", 1));
            // The player drops the flashlight at the door to free the hand for the binoculars.
            game.Do("wait 10", "move TowerDoor", "key G", "wait 1", "move Binoculars", "click Binoculars");
            var binoculars = GameManager.instance.fpCamera.GetComponent<Binoculars>();
            // Mouse1 is pressed directly and held across several steps; raised binoculars block
            // the camera's own zoom.
            Input.Press(KeyCode.Mouse1);
            game.Do("wait 1.5");
            Assert.True(binoculars.binocularsActive);
            Assert.False(GameManager.instance.firstPersonController.canZoomIn);
            game.Do("scroll 1", "scroll 1", "scroll 1");
            // Three scroll steps narrow the field of view below 60.
            Assert.True(GameManager.instance.fpCamera.fieldOfView < 60);
            Input.Release(KeyCode.Mouse1);
            game.Do("wait 2");
            // Releasing Mouse1 lowers them within two seconds.
            Assert.False(binoculars.binocularsActive);
            game.Do("key G", "wait 1", "move Compass", "click Compass", "mouse 1", "wait 0.5");
            // Mouse1 with the compass in hand opens its lid.
            Assert.True(Game.One<Compass>().lidOpen);
            // Holding Mouse0 with the spray in hand sprays and plays the spray sound.
            game.Do("key G", "wait 1", "move BearSpray", "click BearSpray", "hold Mouse0 1");
            Assert.True(Hands.inHandSpray);
            Assert.True(game.Printed("[audio] sprayAS: sprayAS"));
        }

        [Fact]
        public void Anemometer_spins_outside_and_shows_the_nights_wind()
        {
            using var game = new Game("Watchtower", ("FromMenu", 1));
            // The anemometer is carried out onto the balcony, where it spins.
            game.Do("wait 10", "move TowerDoor", "key G", "wait 1", "move Anemometer", "click Anemometer", "move TowerDoor", "hold W 1", "wait 3");
            Assert.True(Hands.inHandAnemometer);
            Assert.False(Hands.anemometer.isStopped);
            // Its text shows the first night's wind value.
            Assert.Equal(Tower.seq1Wind.ToString(), Hands.anemometer.windText.text);
            // Back at the chair inside, it stops within three seconds.
            game.Do("move Chair", "wait 3");
            Assert.True(Hands.anemometer.isStopped);
        }

        [Fact]
        public void Developer_mode_starts_in_the_room_only_in_test_mode()
        {
            using (var game = new Game("Watchtower", ("FromMenu", 1)))
            {
                // With FromMenu 1, the StartInRoom setting is ignored and the door stays shut.
                Game.One<TestingWatchTower>().testingState = TestingWatchTower.TestingState.StartInRoom;
                game.Do("wait 0.5");
                Assert.False(Tower.isDoorOpen);
            }
            using (var game = new Game("Watchtower"))
            {
                var testing = Game.One<TestingWatchTower>();
                // Without FromMenu, StartInRoom opens the door, runs the generator, and places the
                // player at the room spot in the Inside state.
                testing.testingState = TestingWatchTower.TestingState.StartInRoom;
                game.Do("wait 0.5");
                Assert.True(Tower.isDoorOpen);
                Assert.True(Tower.isGeneratorOn);
                Assert.Equal(testing.playerInRoom.transform.position, GameManager.instance.playerFP.transform.position);
                Assert.Equal(WatchTowerManager.State.Inside, Tower.state);
            }
        }
    }
}
