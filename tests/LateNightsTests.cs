using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The watchtower's last four nights, each started as the game starts it.</summary>
    public class LateNightsTests
    {
        static WatchTowerManager Tower => Game.One<WatchTowerManager>();

        /// <summary>The fifth night from its chapter, up to getting out of bed once the visitor is at the window.</summary>
        static Game FifthNightUp() => new Game("Watchtower", ("FromMenu", 1), ("StartSeq", 5)).Do("wait 12", "axis Mouse X 1", "wait 0.3", "axis Mouse X 0", "wait 6", "key Space", "wait 3");

        [Fact]
        public void Fifth_night_waits_out_the_ritual_finds_the_skull_calls_Connor_and_sleeps_into_the_sixth()
        {
            using var game = FifthNightUp();
            Assert.Equal(1, PlayerPrefs.GetInt("SomethingStrange"));
            game.Do("look Bed", "wait 21");
            Assert.True(game.Printed("[audio] dropAnimalAS: dropAnimalAS"));
            Assert.True(Tower.seq5CultistGone);
            // He went off down the stairs: looking up them from their foot starts no hunt.
            game.Do("move TowerDoor", "click TowerDoor", "wait 1", "move StairsFoot", "look StairsHead", "wait 3");
            Assert.False(Tower.seq5JumpscareHaunting);
            // The bed refuses sleep until Connor has heard of it.
            game.Do("move TowerDoor", "hold W 1", "move Bed", "click Bed");
            Assert.True(game.Printed("[text] SubtitleText: Seq5Connor"));
            game.Do("move Chair", "click Chair", "wait 2", "click RadioSet", "wait 4", "option 1", "wait 4", "key Space", "wait 2");
            Assert.True(game.Printed("[line] Connor: Lock the door and stay inside. I'll call it in come morning. Over."));
            game.Do("move TowerDoor", "click TowerDoor", "wait 1", "move Bed", "click Bed", "wait 14");
            Assert.Equal(WatchTowerManager.Seq.Seq6, Tower.seq);
            Assert.Equal(1, PlayerPrefs.GetInt("LostHiker"));
        }

        /// <summary>The sixth night from its chapter, played to its sleep.</summary>
        static Game SixthNight()
        {
            var game = new Game("Watchtower", ("FromMenu", 1), ("StartSeq", 6));
            game.Do("wait 8", "key Space", "wait 8", "key Space", "wait 8");
            Assert.True(game.Printed("[audio] flareAS: flareAS"));
            game.Do("key Space", "wait 3", "move TowerDoor", "click TowerDoor", "wait 1", "hold W 1", "wait 8");
            Assert.True(game.Printed("[line] Connor: Try them on the emergency channel. Over."));
            game.Do("click TowerDoor", "wait 1", "move Chair", "click Chair", "wait 2", "click RadioSet", "wait 3", "option 1", "wait 26");
            Assert.True(game.Printed("[line] Hiker: Something is moving out here. Are you still there?"));
            game.Do("click RadioSet", "wait 8", "key Space", "wait 2", "move TowerDoor", "click TowerDoor", "wait 3", "option 1", "wait 5");
            Assert.True(game.Printed("[audio] takeSuppliesAS: takeSuppliesAS"));
            Assert.True(game.Printed("[line] Billy: There's food in the box. Heat it up before bed. I'll be on my way."));
            // Before the food and the report, the stairs turn the player back.
            game.Do("move StairsHead");
            Assert.True(game.Printed("[text] SubtitleText: Seq6Hungry"));
            game.Do("key G", "wait 1", "move FridgeDoor", "click FridgeDoor", "wait 1", "move Casserole", "click Casserole", "wait 0.5", "move MicrowaveDoor", "click MicrowaveDoor", "wait 1",
                "click MicrowaveInside", "wait 0.5", "click MicrowaveDoor", "wait 22", "click MicrowaveDoor", "wait 1", "move Casserole", "click Casserole", "wait 0.5", "move Bed", "click Bed", "wait 3", "look Casserole");
            for (int bite = 0; bite < 4; bite++) game.Do("mouse 0", "wait 5.5");
            Assert.True(Tower.seq6FoodEaten);
            game.Do("key Space", "wait 3", "key G", "wait 1", "move TowerDoor", "click TowerDoor", "wait 1");
            game.Do(NightsTests.ReadWeather);
            game.Do("move Computer", "click Computer", "wait 3", "click PasswordField", "type ironbark11", "key Return", "wait 12");
            game.Do(NightsTests.Report(game, 3)[4..]);
            Assert.True(Tower.seq6ReportDone);
            // Both done, going down turns the ambience down.
            game.Do("key Escape", "wait 2", "key Space", "wait 2", "move TowerDoor", "click TowerDoor", "wait 1", "move WoodStore", "wait 3");
            GameManager.instance.audioMixer.GetFloat("Ambience", out float ambience);
            Assert.Equal(-16f, ambience);
            game.Do("click WoodStore", "wait 1", "look StrangerFace", "wait 15");
            Assert.True(game.Printed("[audio] jumpscareBadguyAS: jumpscareBadguyAS"));
            Assert.True(game.Printed("[line] Stranger: You should keep your door locked up there."));
            game.Do("move TowerDoor", "hold W 1", "move TowerDoor", "click TowerDoor", "wait 1",
                "move StoveDoor", "click StoveDoor", "wait 1", "click StoveWoodSpot", "wait 1");
            game.Do(NightsTests.LightStove);
            game.Do("wait 8");
            Assert.True(game.Printed("[line] Connor: Tower two, you there? Call me when you can. Over."));
            return game.Do("move Chair", "click Chair", "wait 2", "click RadioSet", "wait 4", "option 1", "wait 4", "key Space", "wait 3", "move Bed", "click Bed", "wait 14");
        }

        [Fact]
        public void Sixth_night_sees_the_flare_talks_to_the_hiker_lets_Billy_in_meets_the_stranger_and_sleeps_into_the_seventh()
        {
            using var game = SixthNight();
            Assert.Equal(1, PlayerPrefs.GetInt("CamperDead"));
            Assert.Equal(WatchTowerManager.Seq.Seq7, Tower.seq);
        }

        [Fact]
        public void Seventh_night_updates_the_terminal_into_a_power_cut_refuels_the_generator_and_goes_down_into_the_eighth()
        {
            using var game = SixthNight();
            game.Do("wait 8", "key Space", "wait 8", "key Space", "wait 12");
            Assert.True(game.Printed("[line] Connor: Morning. There's an update waiting on your terminal. Run it when you can. Over."));
            game.Do("click RadioSet", "wait 5");
            Assert.True(game.Printed("[line] Connor: Did you run that update yet? Over."));
            game.Do("click Computer", "wait 3", "click PasswordField", "type ironbark11", "key Return", "wait 12", "call ComputerManager.OpenTerminalWindow", "wait 0.5",
                "type UPDATE", "key Return", "wait 1", "type 4346084", "key Return", "key Return", "wait 8", "type 5487", "key Return", "wait 15");
            // Return again while the package is looked up submits nothing.
            Assert.False(game.Printed("[text] commandNotRecognised(Clone): Console_commandNotRecognised"));
            Assert.True(Tower.seq7PowerOut);
            Assert.True(Tower.seq7UpdateDone);
            Assert.False(Tower.isGeneratorOn);
            // The generator wants gas in hand; in the potty the seat is only used with the door shut.
            game.Do("wait 6", "key Space", "wait 3", "move TowerDoor", "click TowerDoor", "wait 1", "move Generator", "click Generator", "wait 1");
            Assert.True(game.Printed("[text] SubtitleText: Seq7NeededGas"));
            game.Do("move GasCanShed", "click GasCanShed", "wait 1", "move Generator", "click Generator", "wait 6");
            Assert.True(Tower.isGeneratorOn);
            game.Do("move PottyDoor", "click PottyDoor", "wait 1", "move PottySeat", "click PottySeat");
            Assert.True(game.Printed("[text] SubtitleText: DoorWasOpen"));
            game.Do("click PottyDoor", "wait 1", "look PottySeat", "click PottySeat", "wait 7", "click PottyDoor", "wait 1", "move Generator");
            Assert.True(Tower.seq7Peed);
            // Back up the stairs, with the power back, the night ends.
            game.Do("move TowerDoor", "wait 20");
            Assert.Equal(WatchTowerManager.Seq.Seq8, Tower.seq);
            Assert.Equal(1, PlayerPrefs.GetInt("Abandoned"));
        }

        /// <summary>
        /// The eighth night from its chapter: Connor on the radio, the camp seen through the binoculars
        /// and photographed, then inside with the door shut and under the bed while the cultist
        /// knocks, breaks in and walks to the stove.
        /// </summary>
        static Game EighthNightUnderTheBed()
        {
            var game = new Game("Watchtower", ("FromMenu", 1), ("StartSeq", 8));
            game.Do("wait 8", "key Space", "wait 8", "key Space", "wait 12", "key Space", "wait 3", "move Chair", "click Chair", "wait 2", "click RadioSet", "wait 6", "key Space", "wait 3",
                "move TowerDoor", "wait 8");
            Assert.True(game.Printed("[line] Connor: Tower two. The campers never checked out. Look at their site with the binoculars. Over."));
            game.Do("move Binoculars", "click Binoculars", "wait 1", "move TowerDoor", "click TowerDoor", "wait 1", "hold W 1", "look CultCamp", "press Mouse1", "wait 1");
            for (int i = 0; i < 12; i++) game.Do("scroll 1");
            game.Do("wait 4", "release Mouse1", "wait 10");
            Assert.True(game.Printed("[text] SubtitleText: Seq8TakeEvidence"));
            // At the camera mount on the rail: the photo; the camp's cultists turn and run.
            game.Do("key Space", "wait 3", "mouse 0", "wait 4.5");
            Assert.True(Tower.seq8FlashWentOff);
            Assert.True(Tower.cultistsInCamp[1].navMesh.hasPath);
            // Back from the mount the cultist below is noticed, and runs for the stairs.
            Assert.True(Tower.cultistSeq8.gameObject.activeSelf);
            game.Do("wait 3.6", "move TowerDoor", "hold W 1", "move TowerDoor", "click TowerDoor", "wait 1", "move Bed", "click Bed", "wait 23");
            Assert.True(game.Printed("[audio] doorBreakOpenAS: doorBreakOpenAS"));
            return game;
        }

        /// <summary>With the cultist at the stove: out from under the bed, out through the door and round to the east side, which starts the chase.</summary>
        static readonly string[] IntoTheChase = { "wait 30", "key Space", "wait 3", "move TowerDoor", "hold W 1", "move EastBalcony", "wait 3" };

        [Fact]
        public void Eighth_night_photographs_the_camp_hides_from_the_break_in_and_escapes_the_chase_to_the_trail()
        {
            using var game = EighthNightUnderTheBed();
            game.Do(IntoTheChase[0]);
            Assert.True(Tower.cultistSeq8.isAtX);
            game.Do(IntoTheChase[1..]);
            Assert.True(Tower.seq8JumpscareChasing);
            // Back at the stairs' foot while he comes down them, the player is told to run.
            game.Do("move LakeTrail", "wait 7", "move StairsFoot");
            Assert.Equal(2, game.Player.Lines.Count(l => l == "[text] SubtitleText: Seq8MakeARun"));
            // Past the bend the crowd that stepped out follows.
            game.Do("move TrailBend", "hold W 2");
            Assert.All(Tower.cultistCrowd, c => Assert.True(c.followPlayer));
            game.Do("move TrailDown", "wait 6");
            Assert.True(game.Printed("[text] ControlsText: ShiftToSprint"));
            Assert.Equal("Trail End", game.Scene);
        }

        [Fact]
        public void Eighth_night_a_shout_under_the_bed_gives_the_player_away()
        {
            using var game = EighthNightUnderTheBed();
            // He walks in past the bed.
            game.Do("wait 4", "mic 0.8", "wait 1");
            Assert.True(Tower.seq8SeenUnderBed);
            game.Do("wait 13");
            Assert.True(game.Printed("[audio] guyScreamAS: guyScreamAS"));
            Assert.Equal("Main Menu", game.Scene);
        }

        [Fact]
        public void Eighth_night_the_shut_potty_ends_the_chase_but_a_shout_inside_it_betrays_the_player()
        {
            using var game = EighthNightUnderTheBed();
            game.Do(IntoTheChase);
            game.Do("move PottyDoor", "click PottyDoor", "wait 1", "move PottySeat", "click PottyDoor", "wait 1");
            Assert.True(Tower.portaPotty.playerHiddenInside);
            Assert.False(Tower.seq8JumpscareChasing);
            // He comes down past the potty.
            game.Do("wait 22");
            Assert.Equal(CultistSeq8.Area.J, Tower.cultistSeq8.area);
            Assert.False(Tower.seq8TriggerJumpScare);
            game.Do("mic 0.8", "wait 1");
            Assert.True(Tower.seq8TriggerJumpScare);
            game.Do("wait 16");
            Assert.Equal("Main Menu", game.Scene);
        }

        [Fact]
        public void Eighth_night_seen_in_the_open_potty_the_door_will_not_shut_on_him()
        {
            using var game = EighthNightUnderTheBed();
            game.Do(IntoTheChase);
            game.Do("move PottyDoor", "click PottyDoor", "wait 1", "move PottySeat");
            // He comes down past the potty and sees the player.
            for (int i = 0; i < 120 && !Tower.seq8JumpscareHaunting; i++) game.Do("wait 0.25");
            Assert.True(Tower.seq8JumpscareHaunting);
            // The refused door leaves the hunt's silence, not the muffled inside of a shut potty.
            game.Do("click PottyDoor", "wait 0.5");
            GameManager.instance.audioMixer.GetFloat("Ambience", out float ambience);
            Assert.Equal(-80f, ambience);
            Assert.False(Tower.portaPotty.playerHiddenInside);
            game.Do("wait 14");
            Assert.Equal("Main Menu", game.Scene);
        }

        [Fact]
        public void Eighth_night_caught_in_the_chase_is_death_and_the_menu()
        {
            using var game = EighthNightUnderTheBed();
            game.Do(IntoTheChase);
            // By the stairs' top, where he runs to.
            game.Do("move StairsHead", "wait 14");
            Assert.True(game.Printed("[audio] knifeStabAS: knifeStabAS"));
            Assert.Equal("Main Menu", game.Scene);
        }

        [Fact]
        public void Fifth_night_the_hunting_visitor_forces_the_shut_door()
        {
            using var game = FifthNightUp();
            // Seen while he walks round, he hunts from afar; the player gets in and shuts the door.
            game.Do("move TowerDoor", "click TowerDoor", "hold W 0.5", "look CultistHead", "wait 0.2", "move Table", "move TowerDoor", "click TowerDoor");
            Assert.True(Tower.seq5JumpscareHaunting);
            Assert.False(Tower.isDoorOpen);
            game.Do("wait 2");
            Assert.True(Tower.isDoorOpen);
        }

        [Fact]
        public void Fifth_night_seen_by_the_visitor_at_the_door_is_death_and_the_menu()
        {
            using var game = FifthNightUp();
            // Opening the door sends him round the corner to wait; looking at him there starts the hunt.
            game.Do("move TowerDoor", "click TowerDoor", "wait 3", "hold W 1", "look CultistHead", "wait 16");
            Assert.True(game.Printed("[audio] guyScreamAS: guyScreamAS"));
            Assert.Equal("Main Menu", game.Scene);
        }
    }
}
