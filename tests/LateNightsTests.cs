using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 35 to 38: the watchtower's last four nights, each started as the game starts it.</summary>
    public class LateNightsTests
    {
        static WatchTowerManager Tower => Game.One<WatchTowerManager>();

        /// <summary>The fifth night from its chapter, up to getting out of bed once the visitor is at the window.</summary>
        static Game FifthNightUp() => new Game("Watchtower", ("FromMenu", 1), ("StartSeq", 5)).Do("wait 12", "call DrivingCam.yRotation 30", "wait 6", "key Space", "wait 3");

        [Fact]
        public void Fifth_night_waits_out_the_ritual_finds_the_skull_calls_Connor_and_sleeps_into_the_sixth()
        {
            using var game = FifthNightUp();
            Assert.Equal(1, PlayerPrefs.GetInt("SomethingStrange"));
            game.Do("call WatchTowerManager.TriggerCultistWalkAround", "look Bed", "wait 21");
            Assert.True(game.Printed("[audio] dropAnimalAS: dropAnimalAS"));
            Assert.True(Tower.seq5CultistGone);
            // The bed refuses sleep until Connor has heard of it.
            game.Do("move TowerDoor", "click TowerDoor", "wait 1", "move Bed", "click Bed");
            Assert.True(game.Printed("[text] SubtitleText: Seq5Connor"));
            game.Do("move Chair", "click Chair", "wait 2", "click RadioSet", "wait 4", "option 1", "wait 4", "key Space", "wait 2");
            Assert.True(game.Printed("[line] Connor: Lock the door and stay inside. I'll call it in come morning. Over."));
            game.Do("move TowerDoor", "click TowerDoor", "wait 1", "move Bed", "click Bed", "wait 14");
            Assert.Equal(WatchTowerManager.Seq.Seq6, Tower.seq);
            Assert.Equal(1, PlayerPrefs.GetInt("LostHiker"));
        }

        [Fact]
        public void Sixth_night_sees_the_flare_talks_to_the_hiker_lets_Billy_in_meets_the_stranger_and_sleeps_into_the_seventh()
        {
            using var game = new Game("Watchtower", ("FromMenu", 1), ("StartSeq", 6));
            game.Do("wait 8", "key Space", "wait 8", "key Space", "wait 8");
            Assert.True(game.Printed("[audio] flareAS: flareAS"));
            game.Do("key Space", "wait 3", "move TowerDoor", "click TowerDoor", "wait 1", "call WatchTowerManager.PlayerInside", "wait 8");
            Assert.True(game.Printed("[line] Connor: Try them on the emergency channel. Over."));
            game.Do("click TowerDoor", "wait 1", "move Chair", "click Chair", "wait 2", "click RadioSet", "wait 3", "option 1", "wait 26");
            Assert.True(game.Printed("[line] Hiker: Something is moving out here. Are you still there?"));
            game.Do("click RadioSet", "wait 8", "key Space", "wait 2", "move TowerDoor", "click TowerDoor", "wait 3", "option 1", "wait 5");
            Assert.True(game.Printed("[audio] takeSuppliesAS: takeSuppliesAS"));
            Assert.True(game.Printed("[line] Billy: There's food in the box. Heat it up before bed. I'll be on my way."));
            game.Do("key G", "wait 1", "move FridgeDoor", "click FridgeDoor", "wait 1", "move Casserole", "click Casserole", "wait 0.5", "move MicrowaveDoor", "click MicrowaveDoor", "wait 1",
                "click MicrowaveInside", "wait 0.5", "click MicrowaveDoor", "wait 22", "click MicrowaveDoor", "wait 1", "move Casserole", "click Casserole", "wait 0.5", "move Bed", "click Bed", "wait 3", "look Casserole");
            for (int bite = 0; bite < 4; bite++) game.Do("mouse 0", "wait 5.5");
            Assert.True(Tower.seq6FoodEaten);
            game.Do("key Space", "wait 3", "key G", "wait 1", "move TowerDoor", "click TowerDoor", "wait 1", "move Computer", "click Computer", "wait 3", "click PasswordField", "type ironbark11", "key Return", "wait 12");
            game.Do(NightsTests.Report(Tower.seq6Temp, Tower.seq6Wind, 3)[4..]);
            Assert.True(Tower.seq6ReportDone);
            game.Do("key Escape", "wait 2", "key Space", "wait 2", "move TowerDoor", "call WatchTowerManager.PlayerOutside", "click TowerDoor", "wait 1", "call WatchTowerManager.PlayerDownstairs",
                "move WoodStore", "click WoodStore", "wait 1", "call WatchTowerManager.BadGuyConvoTrigger true", "look StrangerFace", "wait 15");
            Assert.True(game.Printed("[audio] jumpscareBadguyAS: jumpscareBadguyAS"));
            Assert.True(game.Printed("[line] Stranger: You should keep your door locked up there."));
            game.Do("call WatchTowerManager.BadGuyConvoTrigger false", "move TowerDoor", "call WatchTowerManager.PlayerOutside", "call WatchTowerManager.PlayerInside", "click TowerDoor", "wait 1",
                "move StoveDoor", "click StoveDoor", "wait 1", "click StoveWoodSpot", "wait 1");
            game.Do(NightsTests.LightStove);
            game.Do("wait 8");
            Assert.True(game.Printed("[line] Connor: Tower two, you there? Call me when you can. Over."));
            game.Do("move Chair", "click Chair", "wait 2", "click RadioSet", "wait 4", "option 1", "wait 4", "key Space", "wait 3", "move Bed", "click Bed", "wait 14");
            Assert.Equal(1, PlayerPrefs.GetInt("CamperDead"));
            Assert.Equal(WatchTowerManager.Seq.Seq7, Tower.seq);
        }

        [Fact]
        public void Fifth_night_seen_by_the_visitor_at_the_door_is_death_and_the_menu()
        {
            using var game = FifthNightUp();
            // Opening the door sends him round the corner to wait; looking at him there starts the hunt.
            game.Do("move TowerDoor", "click TowerDoor", "wait 3", "call Cultist.EnterArea 4", "call WatchTowerManager.JumpScareWhenLook true", "look CultistHead", "wait 16");
            Assert.True(game.Printed("[audio] guyScreamAS: guyScreamAS"));
            Assert.Equal("Main Menu", game.Scene);
        }
    }
}
