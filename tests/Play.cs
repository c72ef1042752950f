using System;
using System.IO;
using System.Linq;
using UnityEngine;
using ZentaVia.Games.Belter.Host;

// The tests share GlobalLogic.Instance and the engine's static state.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ZentaVia.Games.Belter.Tests
{
    /// <summary>
    /// Starts the game through the host's own scenes, each test with its own data folder.
    /// </summary>
    public static class Play
    {
        public static void NewDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "belter-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            GlobalLogic.Instance.MainPath = folder;
        }

        public static GameHost Menu()
        {
            NewDataFolder();
            GlobalLogic.Instance.NewGame();
            return new GameHost();
        }

        public static AsteroidModel Asteroid(float x, float y, int carbon = 100)
        {
            var asteroid = new AsteroidModel();
            asteroid.SetLocation(new Vector3(x, y, 0.75f));
            asteroid.SetRotation(Quaternion.identity);
            asteroid.SetOres(0);
            asteroid.Materials[0].Amount = carbon;
            return asteroid;
        }

        /// <summary>
        /// A small game: the given asteroids in one field near the base.
        /// </summary>
        public static GameModel Game(params AsteroidModel[] asteroids)
        {
            var game = GameModel.CreateNew();
            game.AsteroidFields.Add(AsteroidFieldModel.CreateNew(0));
            game.AsteroidFields[0].Asteroids.AddRange(asteroids);
            return game;
        }

        /// <summary>
        /// Loads GameScene on the game and lets it place its objects.
        /// </summary>
        public static GameHost Start(GameModel game)
        {
            NewDataFolder();
            GlobalLogic.Instance.Game = game;
            var host = new GameHost("GameScene");
            host.Run(0.3f);
            return host;
        }

        public static EnemyModel Enemy(GameModel game, EnemyTypes type, float x, float y)
        {
            var enemy = new EnemyModel(type, new Vector3(x, y, 0f), 1);
            game.Enemies.Add(enemy);
            return enemy;
        }

        public static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsByType<T>(FindObjectsSortMode.None);

        /// <summary>
        /// The text that the screen shows for an object's path, or null.
        /// </summary>
        public static string Shown(GameHost host, string path) =>
            host.Screen().Split('\n').Where(l => l.StartsWith(path + ": ")).Select(l => l.Substring(path.Length + 2)).FirstOrDefault();
    }
}
