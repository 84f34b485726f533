using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The Yarn commands the generated registration adds, as the dialogue runs them.</summary>
    public class DialogueTests
    {
        /// <summary>
        /// Every registered command, run from a node in a scene that holds its object, reaches its
        /// method: none is unknown or without a target, none throws, and each group's last effect shows.
        /// </summary>
        [Fact]
        public void Every_registered_command_reaches_its_scene_object()
        {
            Game Run(string scene, string node)
            {
                var game = new Game(scene);
                game.Do("wait 0.5", "call UIManager.StartDialogue " + node, "wait 2");
                Assert.DoesNotContain(game.Player.Lines, l => l.StartsWith("[log] No "));
                return game;
            }
            using (var game = Run("First Scene", "CommandsFirstScene"))
                Assert.True(game.Printed("[achievement] GENEROUS"));
            using (Run("Trail Start", "CommandsTrailStart"))
                Assert.True(Game.One<TrailStartManager>().flashLightRecieved);
            using (var game = Run("Camping", "CommandsCamping"))
                Assert.Equal("Seq 4 Intro", game.Scene);
            using (Run("Watchtower", "CommandsWatchtower"))
                Assert.Equal(1, PlayerPrefs.GetInt("CamperDead"));
        }
    }
}
