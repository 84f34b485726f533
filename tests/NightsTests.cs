/*
 * Plays the watchtower's first four nights by feeding scripted input steps to a running game and
 * checking the printed lines, the tower manager's flags and the saved chapter keys. The first and
 * second nights share one game: FirstNight plays through to sleep and returns it still running,
 * and the second-night test carries on from there. The third and fourth nights start directly
 * through the StartSeq key. The step arrays and Report are internal so WatchtowerTests can reuse
 * them. Report reads the last weather lines printed, so ReadWeather has to run earlier in the same
 * game.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The watchtower's first four nights, each started as the game starts it.</summary>
    public class NightsTests
    {
        /// <summary>
        /// Expression-bodied, so the manager is looked up again on every read rather than held in a
        /// field.
        /// </summary>
        static WatchTowerManager Tower => Game.One<WatchTowerManager>();

        /// <summary>The first night's arrival: the generator started, up the stairs, the door unlocked and open, in through it, the bag put down.</summary>
        static Game Inside(Game game) => game.Do("wait 10", "move Generator", "click Generator", "wait 4", "move TowerDoor",
            "click TowerDoor", "wait 0.5", "click TowerDoor", "wait 1.5", "hold W 1", "key G", "wait 1");

        /// <summary>
        /// Gas goes on the wood before the match is struck, because a match on dry wood only brings
        /// the NeedGas subtitle. Each "key G" drops the held item so the next one can be picked up.
        /// </summary>
        internal static readonly string[] LightStove = { "move GasCan", "click GasCan", "move LightSwitch", "move StoveDoor", "look StoveWoodSpot", "hold Mouse0 1.5", "key G", "wait 1",
            "move Matchbox", "click Matchbox", "move LightSwitch", "move StoveDoor", "look StoveWoodSpot", "mouse 1", "wait 1", "mouse 0", "wait 2", "key G", "wait 1" };

        /// <summary>The night's weather as the player reads it, in the cabin: the thermometer, then the anemometer held out on the balcony.</summary>
        internal static readonly string[] ReadWeather = { "move Thermometer", "click Thermometer", "wait 1", "move Anemometer", "click Anemometer",
            "move TowerDoor", "hold W 1", "wait 3", "move Chair", "key G", "wait 1" };

        /// <summary>The report, with the temperature and wind last read.</summary>
        internal static string[] Report(Game game, int weather)
        {
            // Takes the fourth space-separated word of the last thermometer subtitle and trims
            // trailing F and degree signs. For example, "[text] SubtitleText: CheckTemp 41°F"
            // gives "41". Last throws if no such line was printed, so the thermometer must have
            // been read first.
            string temperature = game.Player.Lines.Last(l => l.StartsWith("[text] SubtitleText: CheckTemp ")).Split(' ')[3].TrimEnd('F', '°');
            // The wind is everything after the prefix of the last anemometer line, typed into the
            // form exactly as it was shown.
            string wind = game.Player.Lines.Last(l => l.StartsWith("[text] windText: ")).Substring("[text] windText: ".Length);
            // Indexes 6 to 15 fill the fields and submit the form, and WatchtowerTests replays
            // just that slice. The steps before them walk to the computer and open the form, and
            // the closing wait and Space let the night go on.
            return new[] { "move LightSwitch", "move Computer", "click Computer", "wait 3",
                "call ComputerManager.OpenFormWindow", "wait 0.5", "click temperatureInput", "type " + temperature, "click windSpeedInput", "type " + wind,
                "click campersAssisted", "type 0", "click reportedBy", "type Lookout", "call WeatherCondition.value " + weather, "call ComputerManager.CheckSubmit", "wait 11", "key Space", "wait 2" };
        }

        /// <summary>The first night from the menu's chapter, played from arrival to its sleep.</summary>
        static Game FirstNight()
        {
            // FromMenu 1 makes this a real playthrough; in WatchtowerTests the StartInRoom
            // developer start is ignored when this key is set.
            var game = Inside(new Game("Watchtower", ("FromMenu", 1)));
            // Just arriving in the tower stores the first chapter's key.
            Assert.Equal(1, PlayerPrefs.GetInt("FirstNight"));
            // The computer is booted and logged into before the first radio talk; option 1 picks
            // the player's reply.
            game.Do("move Computer", "click Computer", "wait 16", "click PasswordField", "type ironbark11", "key Return", "wait 12", "call ComputerManager.OpenFormWindow", "wait 9", "option 1", "wait 4");
            Assert.True(game.Printed("[line] Connor: Tower two, this is tower one. You made it up there?"));
            // After the radio call the player is left seated on the chair.
            Assert.Equal(WatchTowerManager.State.OnChair, Tower.state);
            // Space closes the radio talk; the next talk comes only once the stove door has been
            // opened.
            game.Do("key Space", "wait 2", "move StoveDoor", "click StoveDoor", "wait 7");
            Assert.True(game.Printed("[line] Connor: Find the stove? You'll need wood from the store below. Call me if you need help."));
            // In bed before the report, the night does not end.
            game.Do("move Bed", "click Bed");
            // The bed only gives the report reminder; the night's sequence is unchanged.
            Assert.True(game.Printed("[text] SubtitleText: ReportTonight"));
            game.Do("move Chair", "click Chair", "wait 2", "click RadioSet", "wait 4", "key Space", "wait 2");
            // Wood can be taken from the store only after this second radio talk.
            Assert.True(Tower.canPickUpWood);
            // Putting the wood in the stove comes before lighting it.
            game.Do("move WoodStore", "click WoodStore", "wait 1", "move StoveDoor", "click StoveWoodSpot", "wait 1");
            game.Do(LightStove);
            Assert.True(Tower.fireLit);
            // Eight seconds after the fire is lit, the tower radios about the chimney smoke.
            game.Do("wait 8");
            Assert.True(game.Printed("[line] Connor: I see smoke from your chimney. Good. Don't forget tonight's report."));
            // Weather type 2 is the first night's correct condition; in WatchtowerTests, type 1 is
            // refused with the RightWeatherCondition subtitle.
            game.Do(ReadWeather);
            game.Do(Report(game, 2));
            Assert.True(Tower.reportDone);
            Assert.True(game.Printed("[line] Connor: Report received. Close the boards and get some sleep. Over."));
            // The boards are closed by the door, and then twelve seconds in bed carry the game
            // into the next night. The game is returned still running for the second-night test.
            return game.Do("move TowerDoor", "click TowerDoor", "wait 1.5", "move Bed", "click Bed", "wait 12");
        }

        /// <summary>
        /// Passes once the first night has ended with the sequence at Seq2 and the player lying in
        /// bed.
        /// </summary>
        [Fact]
        public void First_night_runs_from_arrival_through_radio_fire_and_report_to_sleep()
        {
            using var game = FirstNight();
            Assert.Equal(WatchTowerManager.Seq.Seq2, Tower.seq);
            Assert.Equal(WatchTowerManager.State.InBed, Tower.state);
        }

        /// <summary>
        /// Carries on in the same game after the first night's sleep.
        /// </summary>
        [Fact]
        public void Second_night_wakes_to_the_radio_and_needs_the_pee_before_sleep()
        {
            using var game = FirstNight();
            // Six seconds after waking, the radio gives only a broken call.
            game.Do("wait 6");
            Assert.True(game.Printed("[line] Voice: ... tower ..."));
            game.Do("key Space", "wait 3");
            Assert.Equal(WatchTowerManager.State.Inside, Tower.state);
            game.Do("move Bed", "click Bed");
            // The bed is refused until the player has peed.
            Assert.True(game.Printed("[text] SubtitleText: StillPee"));
            // Option 2 is the reply that gets the hiker answer.
            game.Do("move Chair", "click Chair", "wait 2", "click RadioSet", "wait 2", "option 2", "wait 3", "key Space", "wait 2");
            Assert.True(game.Printed("[line] Connor: Probably a hiker. Keep an eye out."));
            // Going over to the balcony edge and clicking it is the pee. It also sends the
            // stranger below to his pee spot.
            game.Do("move TowerDoor", "click TowerDoor", "wait 1.5", "move BalconyEdge", "key Space", "wait 3", "click BalconyEdge", "wait 6");
            Assert.True(Tower.peed);
            // The pee brought the stranger out below; through the binoculars he is seen, and runs off.
            Assert.True(Tower.badGuy.movedToPee);
            // Mouse1 is pressed and held across the scroll steps so the binoculars stay raised
            // while they zoom.
            game.Do("key Space", "wait 3", "move Binoculars", "click Binoculars", "move StairsHead", "look StrangerBelow", "press Mouse1", "wait 1");
            // Twelve scroll steps zoom far enough in to see the stranger.
            for (int i = 0; i < 12; i++) game.Do("scroll 1");
            game.Do("wait 2", "release Mouse1", "wait 2", "key G", "wait 1");
            Assert.True(game.Printed("[audio] EerieStringsAudioSource: EerieStringsAudioSource"));
            Assert.True(Tower.badGuy.movedToAway);
            game.Do("move TowerDoor", "click TowerDoor", "wait 1.5", "move Bed", "click Bed", "wait 12");
            Assert.Equal(WatchTowerManager.Seq.Seq3, Tower.seq);
            // The second night's sleep stores SmokeWoods. In StartTests, that key alone shows the
            // first three chapter buttons.
            Assert.Equal(1, PlayerPrefs.GetInt("SmokeWoods"));
        }
    
        [Fact]
        public void Third_night_is_coffee_and_photos_then_the_campers_smoke_and_on_to_the_camp()
        {
            // StartSeq 3 starts the game directly at the third night, with no earlier night
            // played.
            using var game = new Game("Watchtower", ("FromMenu", 1), ("StartSeq", 3));
            // The first click after the opening is the coffee sip, which arms the next click.
            game.Do("wait 14", "mouse 0", "wait 3");
            Assert.True(Tower.seq3NextClick);
            // A plain Ctrl+L screenshot saves a picture but does not count as the night's photo.
            Input.Press(KeyCode.LeftControl);
            game.Do("key L", "wait 1");
            Input.Release(KeyCode.LeftControl);
            Assert.Equal(0, Tower.clicks);
            Assert.True(Tower.seq3NextClick);
            // Of these six clicks, only two are counted as photos; the rest are sips.
            game.Do("mouse 0", "wait 3", "mouse 0", "wait 4", "mouse 0", "wait 3", "mouse 0", "wait 3", "mouse 0", "wait 4", "mouse 0", "wait 3");
            Assert.Equal(2, Tower.clicks);
            Assert.True(game.Printed("[audio] cameraShutterAS: cameraShutterAS"));
            // Sips and shutter clicks face out over the woods and leave the door alone.
            Assert.False(game.Printed("[audio] doorOpenAS: doorOpenAS"));
            // Nine seconds outside on the balcony bring the morning radio call.
            game.Do("key Space", "wait 3", "move TowerDoor", "click TowerDoor", "wait 1.5", "hold W 1", "wait 9");
            Assert.True(game.Printed("[line] Connor: Morning. Enjoy the coffee while it's quiet. Over."));
            game.Do("move Chair", "click Chair", "wait 2", "click RadioSet", "wait 5", "key Space", "wait 2");
            Assert.True(game.Printed("[line] Connor: There's smoke by the lake. Campers, probably. Keep watch. Over."));
            // The player steps out and back in and waits before the radio's next call, which sends
            // them down to the lake.
            game.Do("move TowerDoor", "hold W 1", "hold S 1", "wait 10", "move Chair", "click Chair", "wait 2", "click RadioSet", "wait 5", "key Space", "wait 2");
            Assert.True(game.Printed("[line] Connor: Head down and check on them. Take the bear spray. Over."));
            // Another trail than the lake's is the wrong way.
            game.Do("move EastTrail", "wait 1");
            // Another trail gives only a subtitle and leaves the scene as it was.
            Assert.True(game.Printed("[text] SubtitleText: Seq3WrongTrail"));
            // Down the trail to the lake without the bear spray, the player turns back.
            game.Do("move LakeTrail", "wait 2");
            Assert.True(game.Printed("[text] SubtitleText: BearSpray"));
            // Without the spray, the lake trail does not change the scene.
            Assert.Equal("Watchtower", game.Scene);
            game.Do("key G", "wait 1", "move BearSpray", "click BearSpray", "move LakeTrail", "wait 2");
            // With the spray in hand, the same trail loads the camp scene.
            Assert.Equal("Camping", game.Scene);
            // The SmokeWoods key stays stored through the scene change.
            Assert.Equal(1, PlayerPrefs.GetInt("SmokeWoods"));
        }

        [Fact]
        public void Fourth_night_cooks_the_casserole_eats_it_in_bed_and_sleeps_into_the_fifth()
        {
            // StartSeq 4 starts at the fourth night, where the player begins outside.
            using var game = new Game("Watchtower", ("FromMenu", 1), ("StartSeq", 4));
            // Wood, stove and radio come first; option 2 is the reply that is checked next.
            game.Do("wait 12", "move WoodStore", "click WoodStore", "wait 1", "move TowerDoor", "click TowerDoor", "wait 1.5",
                "hold W 1", "move StoveDoor", "click StoveDoor", "wait 1", "click StoveWoodSpot", "wait 1",
                "move Chair", "click Chair", "wait 2", "click RadioSet", "wait 3", "option 2", "wait 2", "key Space", "wait 2");
            Assert.True(game.Printed("[line] Connor: Evening. Anything to report?"));
            game.Do(LightStove);
            Assert.True(Tower.fireLit);
            // Milk is not in the recipe: the dish refuses it.
            game.Do("move LightSwitch", "move FridgeDoor", "click FridgeDoor", "wait 1", "move Milk", "click Milk", "move Casserole", "click Casserole", "key G", "wait 1");
            // Checked with Contains on the raw lines rather than Printed.
            Assert.Contains(game.Player.Lines, l => l.StartsWith("[text] SubtitleText: WrongIngredient"));
            // Each of the five recipe items is carried from the fridge to the dish in turn; the
            // item names are spelled as the scene's objects are.
            foreach (var food in new[] { "Cheese", "Pasta", "Pepproni", "Sauce", "Tomatoes" }) game.Do("move " + food, "click " + food, "move Casserole", "click Casserole", "wait 0.5");
            Assert.True(Tower.casserole.allIngredientsIn);
            // The first click picks the full dish up; the oven door is opened, the dish placed
            // inside, and the door closed.
            game.Do("click Casserole", "move OvenDoor", "click OvenDoor", "wait 1", "look OvenInside", "click OvenInside", "wait 0.5", "click OvenDoor", "wait 1");
            Assert.True(Tower.seq4CasseroleInsideStove);
            game.Do(ReadWeather);
            // Weather type 0 is the fourth night's condition.
            game.Do(Report(game, 0));
            Assert.True(Tower.seq4ReportDone);
            // Escape leaves the computer, and ten seconds later the radio talks about dinner.
            game.Do("key Escape", "wait 2", "key Space", "wait 10");
            Assert.True(game.Printed("[line] Connor: Make yourself some dinner. There's food in the fridge."));
            // After twenty-five seconds of cooking, the dish is taken from the oven to bed and
            // looked at, so that clicks eat it.
            game.Do("wait 25", "move OvenDoor", "click OvenDoor", "wait 1", "move Casserole", "click Casserole", "wait 0.5", "move Bed", "click Bed", "wait 3", "look Casserole");
            // Four bites, each given five and a half seconds, empty the plate.
            for (int bite = 0; bite < 4; bite++) game.Do("mouse 0", "wait 5.5");
            Assert.True(Tower.seq4FoodEaten);
            // The dish goes back in the fridge, both window boards are closed, the door is shut,
            // and twelve seconds in bed end the night.
            game.Do("key Space", "wait 2", "move FridgeDoor", "click FridgeDoor", "wait 1", "move FridgeShelf", "click FridgeShelf", "wait 1",
                "move TowerDoor", "hold W 1", "move EastBalcony", "click WindowBoardEast", "move WestBalcony", "click WindowBoardWest", "wait 1",
                "move TowerDoor", "click TowerDoor", "wait 1.5", "move Bed", "click Bed", "wait 12");
            Assert.Equal(WatchTowerManager.Seq.Seq5, Tower.seq);
            // Sleeping into the fifth night stores SomethingStrange.
            Assert.Equal(1, PlayerPrefs.GetInt("SomethingStrange"));
        }
    }
}
