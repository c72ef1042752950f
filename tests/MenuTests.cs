/*
 * Drives the game from the menu through GameHost: starting a new game, continuing from a save,
 * saving on escape and autosaving, with asteroid placement checked along the way. Each test starts
 * in a fresh data folder from Play.Menu or Play.Start, so belter.dat under
 * GlobalLogic.Instance.MainPath is absent until the game writes it. A test that expects a write
 * records the file's write time first, waits for it to change with WaitForSave, and only then
 * reads the file back with GameModel.Load.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZentaVia.Games.Belter.Host;

namespace ZentaVia.Games.Belter.Tests
{
    /// <summary>
    /// The menu, the universe build, continuing and saving.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// File.GetLastWriteTimeUtc returns a fixed placeholder instead of throwing when the file
        /// is missing, so a value taken before the first save still changes once the file appears.
        /// </summary>
        static DateTime SavedAt() => File.GetLastWriteTimeUtc(Path.Combine(GlobalLogic.Instance.MainPath, "belter.dat"));

        /// <summary>
        /// Waits for a background task to write the save again.
        /// </summary>
        static void WaitForSave(DateTime before)
        {
            // Polls at most 100 times, 50 ms apart, which is about five seconds; if the time never
            // moves, the loop ends quietly and the later load assertion is what fails.
            for (var i = 0; i < 100 && SavedAt() == before; i++) Thread.Sleep(50);
            // A further 300 ms passes after the change is seen, so a following read does not open
            // the file while the write may still be under way.
            Thread.Sleep(300);
        }

        /// <summary>
        /// Press returns null when the button acts and a message when it cannot, as with the
        /// disabled Continue below; the loop runs LoadScene in 5-second steps and requires the
        /// slider never to fall and to end at exactly 1.
        /// </summary>
        [Fact]
        public void NewGameBuildsTheUniverseSavesItAndPlacesTheAsteroids()
        {
            var host = Play.Menu();
            var started = SavedAt();
            Assert.Null(host.Press("New Game"));
            Assert.Equal("LoadScene", host.Scene);
            Assert.Equal("Generating Universe...", Play.Shown(host, "Canvas/ProgressText"));
            var progress = 0f;
            while (host.Scene == "LoadScene")
            {
                host.Run(5f);
                // Leaving before the slider lookup matters because Single would fail once the new
                // scene holds no slider, or more than one.
                if (host.Scene != "LoadScene") break;
                var value = Play.All<Slider>().Single().value;
                Assert.True(value >= progress);
                progress = value;
            }
            Assert.Equal(1f, progress);
            Assert.Equal("GameScene", host.Scene);

            // The generated universe is expected to have 21 fields: field 0 with one asteroid,
            // field 20 with 2000, one material on each asteroid of field 2, seven on each of field
            // 20, and every asteroid of field 20 between 603 and 606.01 from the centre.
            var fields = GlobalLogic.Instance.Game.AsteroidFields;
            Assert.Equal(21, fields.Count);
            Assert.Single(fields[0].Asteroids);
            Assert.Equal(2000, fields[20].Asteroids.Count);
            Assert.All(fields[2].Asteroids, a => Assert.Single(a.Materials));
            Assert.All(fields[20].Asteroids, a => Assert.Equal(7, a.Materials.Count));
            Assert.All(fields[20].Asteroids, a => Assert.InRange(a.DistanceFromCenter, 603f, 606.01f));
            // Waiting on the time captured before New Game, then loading, shows that all 2000
            // asteroids of the outer field reached the file.
            WaitForSave(started);
            Assert.Equal(fields[20].Asteroids.Count, GameModel.Load().AsteroidFields[20].Asteroids.Count);

            // After two more seconds, more than 50 asteroids must be flagged IsActive, with
            // exactly one AsteroidScript for each of them.
            host.Run(2f);
            var placed = fields.SelectMany(f => f.Asteroids).Where(a => a.IsActive).ToList();
            Assert.True(placed.Count > 50);
            Assert.Equal(placed.Count, Play.All<AsteroidScript>().Length);
        }

        /// <summary>
        /// Two asteroids 0.5 apart, (5,5) and (5.5,5), are both left unplaced, while the one 10
        /// away at (-5,5) is placed, so one AsteroidScript remains.
        /// </summary>
        [Fact]
        public void AsteroidsCloserThanOneUnitToAnotherAreNotPlaced()
        {
            var tooClose = new[] { Play.Asteroid(5f, 5f), Play.Asteroid(5.5f, 5f) };
            var alone = Play.Asteroid(-5f, 5f);
            Play.Start(Play.Game(tooClose[0], tooClose[1], alone)).Run(0.5f);
            Assert.True(alone.IsActive);
            Assert.All(tooClose, a => Assert.False(a.IsActive));
            Assert.Single(Play.All<AsteroidScript>());
        }

        [Fact]
        public void ContinueIsEnabledBySaveAndBringsTheGameBackAndSpaceResetsIt()
        {
            var host = Play.Menu();
            // A fresh folder has no save, so Continue is listed as disabled and pressing it
            // returns the refusal text.
            Assert.Contains("[Continue] disabled", host.Screen());
            Assert.Equal("Continue is disabled", host.Press("Continue"));

            var pressed = SavedAt();
            // Space in the menu writes a save; a frame later Continue is enabled, and the loaded
            // cash of 0 shows that a fresh game was saved.
            host.Run(GameHost.FrameTime, "space");
            WaitForSave(pressed);
            host.Run(GameHost.FrameTime);
            Assert.Contains("[Continue] enabled", host.Screen());
            Assert.Equal(0, GameModel.Load().Cash);

            // The game built here has cash 777, the ship at (1.5,-2), one idle miner and one tank;
            // it is written with Save(false), and NewGame is then called so that these values can
            // come back only from the file.
            var game = Play.Game(Play.Asteroid(2f, 0f));
            game.Cash = 777;
            game.Ship.SetLocation(new Vector3(1.5f, -2f, 0f));
            var miner = MinerModel.CreateNew(1);
            miner.Status = FriendlyUnitStatuses.Idle;
            game.Miners.Add(miner);
            Play.Enemy(game, EnemyTypes.Tank, 60f, 0f);
            Assert.True(game.Save(false));
            GlobalLogic.Instance.NewGame();

            var continued = SavedAt();
            // Continue passes through LoadingGameScene; three seconds reach GameScene, and half a
            // second more lets the scene create the player, the miner and the enemy from the
            // loaded model.
            Assert.Null(host.Press("Continue"));
            Assert.Equal("LoadingGameScene", host.Scene);
            host.Run(3f);
            Assert.Equal("GameScene", host.Scene);
            host.Run(0.5f);
            Assert.Equal(777, GlobalLogic.Instance.Game.Cash);
            Assert.Equal(new Vector3(1.5f, -2f, 0f), Play.All<PlayerScript>().Single().transform.position);
            Assert.Single(Play.All<MinerScript>());
            Assert.Single(Play.All<EnemyScript>());
            // Lets any write begun since Continue land before the scene changes; WaitForSave gives
            // up after about five seconds if none comes.
            WaitForSave(continued);

            // Loading MenuScene and running a frame builds the menu before Quit is pressed.
            host.Load("MenuScene");
            host.Run(GameHost.FrameTime);
            host.Press("Quit");
            Assert.True(host.Quit);
        }

        [Fact]
        public void EscapeShowsTheSavingTextSavesAndReturnsToTheMenu()
        {
            var game = Play.Game(Play.Asteroid(2f, 0f));
            var host = Play.Start(game);
            game.Cash = 4321;
            // Escape is held for 0.05 s, which spans several frames; the Single check on the
            // screen lines requires the SavingGame prefab to appear only once.
            host.Run(0.05f, "escape");
            Assert.Equal("Saving game...", Play.Shown(host, "Canvas/SavingGame(Clone)"));
            Assert.Single(host.Screen().Split('\n'), l => l.StartsWith("Canvas/SavingGame(Clone)"));
            // Within 0.2 s the game is back at the menu, the file holds the cash of 4321 that was
            // set after Start, and Continue is enabled.
            host.Run(0.2f);
            Assert.Equal("MenuScene", host.Scene);
            Assert.Equal(4321, GameModel.Load().Cash);
            Assert.Contains("[Continue] enabled", host.Screen());
        }

        [Fact]
        public void TheGameAutosavesEveryTenSeconds()
        {
            var host = Play.Start(Play.Game(Play.Asteroid(2f, 0f)));
            // Play.Start has already run 0.3 s, so scene time is about 9.8 s here; the sleep gives
            // any write time to appear before the test checks that none exists.
            host.Run(9.5f);
            Thread.Sleep(300);
            Assert.False(GameModel.SaveExists());
            var due = SavedAt();
            // Another 0.5 s brings scene time to 10.3 s, which must produce the first save.
            host.Run(0.5f);
            WaitForSave(due);
            Assert.True(GameModel.SaveExists());
        }

        /// <summary>
        /// The game is saved on day 2, past the first day, with the lair active and spawning and 20
        /// tanks; after Continue, the wave announcement shows and the count reaches 22, so the wave
        /// adds two enemies to the 20 saved, each with a script.
        /// </summary>
        [Fact]
        public void AWaveSavedInItsFirstMomentsResumesOnContinue()
        {
            var host = Play.Menu();
            var game = Play.Game();
            game.Stardate.Day = 2;
            game.Stardate.FirstDay = false;
            game.Lair.IsActive = true;
            game.Lair.IsSpawning = true;
            for (var i = 0; i < 20; i++) Play.Enemy(game, EnemyTypes.Tank, 60f, i);
            Assert.True(game.Save(false));

            // One frame lets the menu see the new save and enable Continue before it is pressed.
            host.Run(GameHost.FrameTime);
            var continued = SavedAt();
            host.Press("Continue");
            host.Run(3f);
            Assert.Equal("GameScene", host.Scene);
            host.Run(0.3f);
            Assert.Equal("Pirates are coming!", Play.Shown(host, "Canvas/WaveAnnouncement(Clone)"));
            host.Run(3f);
            Assert.Equal(22, GlobalLogic.Instance.Game.Enemies.Count);
            Assert.Equal(22, Play.All<EnemyScript>().Length);
            WaitForSave(continued);
        }
    }
}
