using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The trail start, its ranger, and on to the watchtower.</summary>
    public class TrailStartTests
    {
        static ParkRangerTrailStart Ranger => Game.One<ParkRangerTrailStart>();
        static TrailStartManager Trail => Game.One<TrailStartManager>();

        /// <summary>Parked at the guard house and out of the RV.</summary>
        static Game Parked() => new Game("Trail Start").Do("wait 8", "hold W 3", "wait 9", "key Space", "wait 2.5", "move GuardHouseDoor");

        /// <summary>The ranger's jumpscare, set off by coming up to the guard house, and his first talk, as his animation starts it.</summary>
        static Game Met(Game game) => game.Do("wait 10.5");

        /// <summary>Back from the computer with the keys, the gate opened, the flashlight handed over.</summary>
        static Game Equipped(Game game) => Met(game).Do("wait 32", "wait 20");

        [Fact]
        public void Intro_types_over_black_with_the_RV_held_and_saves_the_chapter()
        {
            using var game = new Game("Trail Start");
            game.Do("wait 0.2");
            Assert.True(GameManager.instance.rVController.ignoreControls);
            Assert.Equal(1, PlayerPrefs.GetInt("Billy"));
            game.Do("wait 7.5");
            Assert.True(game.Printed("[text] TrailIntroText: Trail_Intro"));
            Assert.False(GameManager.instance.rVController.ignoreControls);
            Assert.False(GameManager.instance.uIManager.inTransition);
        }

        [Fact]
        public void Ranger_checks_the_computer_then_gives_keys_gate_and_flashlight()
        {
            using var game = Met(Parked());
            Assert.True(game.Printed("[line] Ranger: Let me look you up on the computer. Wait here."));
            Assert.Contains(Ranger.state, new[] { ParkRangerTrailStart.State.GoToChair, ParkRangerTrailStart.State.OnChair });
            // Walking in with the player outside, he had the guard house's door opened.
            Assert.True(Trail.guardHouseDoorOpen);
            game.Do("wait 32");
            Assert.True(game.Printed("[audio] keysAS: keysAS"));
            // The stranger sits where he stops, short of the window's waypoint, and turns to face along it.
            game.Do("wait 4");
            var stranger = Trail.badGuy.transform;
            Assert.InRange(Vector3.Distance(stranger.position, Trail.badGuy.WindowWaypoint.position), 1.4f, 1.5f);
            var along = Trail.badGuy.WindowWaypoint.position + Trail.badGuy.WindowWaypoint.forward - stranger.position;
            Assert.True(Vector3.Angle(stranger.forward, new Vector3(along.x, 0, along.z)) < 2);
            game.Do("wait 16");
            Assert.Equal(90f, Ranger.gate.localEulerAngles.y, 1);
            Assert.True(GameManager.instance.itemPickUp.inHandFlashlight);
            Assert.True(Trail.flashLightRecieved);
            Assert.Equal(ParkRangerTrailStart.State.Standing, Ranger.state);
            // The stranger has been to the guard-house window and is walking away from it.
            Assert.Equal(Trail.badGuy.WindowWaypoint2.position, Trail.badGuy.GetComponent<UnityEngine.AI.NavMeshAgent>().destination);
        }

        [Fact]
        public void Looking_away_brings_his_last_word_and_the_flashlight_hint_back()
        {
            using var game = Equipped(Parked());
            Assert.Equal("FlashlightUse", GameManager.instance.uIManager.controlsText.text);
            // The player turns around, away from him.
            game.Do("wait 2.5", "axis Mouse X 3", "wait 1", "axis Mouse X 0", "wait 3");
            Assert.True(game.Printed("[line] Ranger: Go on, before it gets dark."));
            Assert.Contains(Ranger.state, new[] { ParkRangerTrailStart.State.GoToChairFinal, ParkRangerTrailStart.State.OnChair });
            Assert.Equal("FlashlightUse", GameManager.instance.uIManager.controlsText.text);
            // Back at his chair for good, he shuts the door.
            game.Do("wait 9");
            Assert.Equal(ParkRangerTrailStart.State.OnChair, Ranger.state);
            Assert.False(Trail.guardHouseDoorOpen);
        }

        [Fact]
        public void The_trail_leads_to_the_first_night_only_with_the_flashlight()
        {
            using var game = Met(Parked());
            game.Do("move Gate", "hold W 4", "wait 1.5");
            Assert.Equal("Trail Start", game.Scene);
            game.Do("move GuardHouseDoor", "wait 52", "move Gate", "hold W 4", "wait 1.5");
            Assert.Equal("Watchtower", game.Scene);
            Assert.Equal(WatchTowerManager.Seq.Seq1, Game.One<WatchTowerManager>().seq);
        }

        [Fact]
        public void With_the_player_inside_the_guard_house_its_door_stays_shut_for_the_ranger()
        {
            using var game = Parked().Do("wait 5", "move RangerChair", "wait 6");
            Assert.True(Trail.isPlayerInside);
            Assert.Equal(ParkRangerTrailStart.State.OnChair, Ranger.state);
            Assert.False(Trail.guardHouseDoorOpen);
            game.Do("move RVDoor");
            Assert.False(Trail.isPlayerInside);
            // Up from his chair, he comes out to the player through the door, which opens for him.
            game.Do("wait 11");
            Assert.Equal(ParkRangerTrailStart.State.GoToPlayer, Ranger.state);
            Assert.True(Trail.guardHouseDoorOpen);
        }
    }
}
