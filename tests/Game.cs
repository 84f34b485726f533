using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh player run with its own PlayerPrefs folder, driven by host input lines.</summary>
    public sealed class Game : IDisposable
    {
        public readonly Player Player = new Player();
        readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>The engine seeds its rolls from the clock at each reset; a test's run pins them after it, so no outcome rests on the clock.</summary>
        static Game() => Engine.resetHooks.Add(() => UnityEngine.Random.InitState(1));

        public Game(string scene, params (string key, int value)[] prefs)
        {
            Application.persistentDataPath = folder;
            foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
            Player.Start(scene);
        }

        public Game Do(params string[] lines)
        {
            foreach (var l in lines) Player.Do(l);
            return this;
        }

        public string Scene => Player.MissingScene ?? UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        public bool Printed(string line) => Player.Lines.Contains(line);
        public static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>(true);
        public static GameObject Named(string name) => Engine.objects.First(g => g.name == name);

        public void Dispose()
        {
            Assert.Empty(Engine.errors);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }
}
