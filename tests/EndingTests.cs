/*
 * Plays scenes of the game end to end: each test builds a Game for one scene, drives it with
 * scripted steps through Do (waits, keys, moves, clicks, dialogue options, direct calls), then
 * checks printed output lines, fields of scene components from Game.One or Game.Named, the current
 * scene and PlayerPrefs. Each Game is disposed by its using statement when the test ends. AtDiner
 * gives two tests a shared start in the first scene with test mode on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The camp, the trail's end, the credits and the scenes' helpers.</summary>
    public class EndingTests
    {
        [Fact]
        public void Camp_fire_is_put_out_with_lake_water_and_the_talk_leads_to_the_fourth_night()
        {
            // The pair passed with the scene name is read back from PlayerPrefs after Seq 4 Intro
            // loads, so that value must survive the scene change.
            using var game = new Game("Camping", ("InHandFlashlight", 1));
            var camp = Game.One<CampfireManager>();
            var hands = Game.One<ItemPickUp>();
            game.Do("wait 8");
            Assert.True(game.Printed("[text] SubtitleText: LeadToSmoke"));
            Assert.True(hands.inHandSpray);
            // Walking up to the camp, the camper is heard whistling; without water the fire stays lit.
            game.Do("hold W 3");
            Assert.True(game.Printed("[audio] whistlingAS: whistlingAS"));
            game.Do("move Campfire", "click Campfire", "wait 1");
            Assert.True(game.Printed("[text] SubtitleText: NeedWater"));
            Assert.True(camp.campfireOn);
            // The bucket must be both filled and fixed before the next click on the fire puts it
            // out; the earlier click without water only showed NeedWater.
            game.Do("key G", "wait 1", "move Bucket", "click Bucket", "move LakeWater", "click LakeWater", "wait 3");
            Assert.True(camp.waterPot.isfilled && camp.fixBucket);
            game.Do("move Campfire", "click Campfire", "wait 6");
            Assert.False(camp.campfireOn);
            Assert.True(game.Printed("[audio] fireSizzleAS: fireSizzleAS"));
            // Choosing the first option starts the scare: a violin sting, a navigation path for
            // the cultist and animator State 1; the fourth sequence loads 3.5 seconds later.
            game.Do("wait 2", "option 1", "wait 1.5");
            Assert.True(game.Printed("[audio] scaryVoilin: scaryVoilin"));
            Assert.True(Game.One<CultistCamp>().navMeshAgent.hasPath);
            Assert.Equal(1, Game.One<CultistCamp>().GetComponent<Animator>().GetInteger("State"));
            game.Do("wait 3.5");
            Assert.Equal("Seq 4 Intro", game.Scene);
            Assert.Equal(4, PlayerPrefs.GetInt("StartSeq"));
            Assert.Equal(1, PlayerPrefs.GetInt("InHandFlashlight"));
        }

        [Fact]
        public void Trail_end_escape_drives_off_through_the_outro_and_credits_to_the_menu()
        {
            using var game = new Game("Trail End");
            var end = Game.One<TrailEndManager>();
            // Halfway to the RV the cultist breaks into a run; the player sprints on into the RV.
            game.Do("wait 3", "press LeftShift", "hold W 9", "release LeftShift");
            Assert.True(end.cultistChasing);
            game.Do("move RVDoor", "click RVDoor", "wait 1", "move RVInside", "click RVDoor", "wait 1.5");
            // Clicking the door from inside clears both haunting and chasing; the jumpscare test
            // does that click from outside instead.
            Assert.False(end.cultistHaunting || end.cultistChasing);
            game.Do("move DriverSeat", "click DriverSeat", "wait 3", "hold W 9", "wait 3");
            Assert.True(game.Printed("[text] OutroTitle: Outro_Title"));
            // Two Space presses skip the outro; in the credits, SURVIVOR shows within 4 seconds,
            // and CreditsPanel2 and the Main Menu follow within 20.
            game.Do("wait 3", "key Space", "key Space", "wait 3");
            Assert.Equal("Credits Scene", game.Scene);
            game.Do("wait 4");
            Assert.True(game.Printed("[achievement] SURVIVOR"));
            game.Do("wait 16");
            Assert.True(game.Printed("[text] CreditsPanel2: Credits_2"));
            Assert.Equal("Main Menu", game.Scene);
        }

        [Fact]
        public void Shutting_the_RV_door_from_outside_the_player_is_caught_in_the_jumpscare()
        {
            using var game = new Game("Trail End");
            var end = Game.One<TrailEndManager>();
            // The run to the RV matches the escape test, but the door is shut from
            // OutsideRVTrigger, so the chase goes on and ends in death.
            game.Do("wait 3", "press LeftShift", "hold W 9", "release LeftShift", "move OutsideRVTrigger", "click RVDoor", "wait 1", "click RVDoor", "wait 1.5");
            Assert.True(end.cultistChasing);
            game.Do("wait 6");
            Assert.True(GameManager.instance.isDead);
            Assert.True(game.Printed("[audio] realizeAS: realizeAS") && game.Printed("[audio] knifeStabAS: knifeStabAS"));
            game.Do("wait 6");
            Assert.Equal("Main Menu", game.Scene);
        }
    
        /// <summary>The first scene's developer start outside the diner.</summary>
        static Game AtDiner()
        {
            var game = new Game("First Scene");
            // Test mode is on before the first wait, so those 2.5 seconds already run with it.
            Game.One<TestingFirstScene>().inTestMode = true;
            return game.Do("wait 2.5");
        }

        [Fact]
        public void Driving_back_south_warns_then_ends_at_the_main_menu()
        {
            using var game = new Game("First Scene");
            // Twelve seconds of reversing only reaches SecondGuess; six more plus eight of waiting
            // give WentBack and the main menu.
            game.Do("wait 2.5", "hold S 12");
            Assert.True(game.Printed("[text] SubtitleText: SecondGuess"));
            Assert.False(game.Printed("[text] SubtitleText: WentBack"));
            game.Do("hold S 6", "wait 8");
            Assert.True(game.Printed("[text] SubtitleText: WentBack"));
            Assert.Equal("Main Menu", game.Scene);
        }

        [Fact]
        public void Falling_off_window_blinds_and_reset_items()
        {
            using var game = AtDiner();
            game.Do("move MapEdge", "wait 0.5");
            Assert.True(game.Printed("[text] SubtitleText: FellOffMap"));
            game.Do("move DinerDoor", "click DinerDoor", "wait 11", "move DinerWindow", "wait 0.5");
            Assert.True(game.Printed("[text] ControlsText: Crouch"));
            Assert.True(Game.Named("DinerBlind").GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0) > 0);
            var salt = Game.Named("Salt");
            var home = salt.transform.position;
            game.Do("move Salt", "click Salt", "move DinerDoor", "wait 0.2");
            Assert.Equal(home, salt.transform.position);
        }

        [Fact]
        public void Old_car_is_entered_driven_and_left_and_the_helpers_run()
        {
            using var game = AtDiner();
            var car = Game.One<carEP2>();
            var start = car.transform.position;
            game.Do("move OldCar", "click OldCar", "wait 2");
            Assert.True(car.inCar);
            Assert.False(GameManager.instance.playerFP.activeSelf);
            game.Do("hold W 3");
            Assert.True(Vector3.Distance(start, car.transform.position) > 1);
            // Reverse is held to its own, smaller force: about 2 m/s.
            game.Do("hold S 4");
            float z = car.transform.position.z;
            game.Do("hold S 2");
            // The 3 to 4.5 metres in the last 2 seconds mean 1.5 to 2.25 m/s, around the 2 m/s
            // reverse speed; the first 4 seconds let the car reach it, and z must fall.
            Assert.InRange(z - car.transform.position.z, 3f, 4.5f);
            game.Do("wait 6", "key Space", "wait 2");
            Assert.False(car.inCar);
            Assert.True(GameManager.instance.playerFP.activeSelf);
            Assert.InRange(Vector3.Distance(car.transform.position, GameManager.instance.playerFP.transform.position), 1f, 3f);
            Assert.True(game.Printed("[text] DinerSignFront: Diner_Sign"));
            bool heard = false;
            Game.One<DialogueManager>().onDialogue2 += () => heard = true;
            // The call step runs DialogueManager.Dialogue2 directly; the handler attached just
            // before proves that onDialogue2 is raised.
            game.Do("call DialogueManager.Dialogue2");
            Assert.True(heard);
            Assert.Equal(1.2f, Game.One<GammaCorrection>().gammaCorrectionMaterial.GetFloat("_Gamma"));
        }
    }
}
