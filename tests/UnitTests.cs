/*
 * Runs excavators, transports, fighters, the stardate clock and enemies inside GameScene and
 * follows each through its status changes. RunUntil advances the host one frame at a time until a
 * condition holds or its time budget runs out, so a test waits only as long as each change takes.
 * Units are bought with number keys after the cash is set to their price: 1 for an excavator at
 * 50, 3 for a transport at 100 and 5 for a fighter at 500.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZentaVia.Games.Belter.Host;

namespace ZentaVia.Games.Belter.Tests
{
    /// <summary>
    /// Excavators, transports, fighters, the clock and the pirates.
    /// </summary>
    public class UnitTests
    {
        static void RunUntil(GameHost host, Func<bool> done, float seconds = 30f)
        {
            // The condition is checked before each frame, so one that already holds costs no
            // frames; the closing assert checks it again after the last frame of the budget.
            for (var t = 0f; t < seconds && !done(); t += GameHost.FrameTime) host.Run(GameHost.FrameTime);
            Assert.True(done());
        }

        [Fact]
        public void ABoughtExcavatorFliesToTheNearestFreeAsteroidMinesAndWaitsWhenFull()
        {
            // The excavator heads for the asteroid at 1.5 rather than the one at 3, mines at z 0,
            // holds 2 or 3 units after 3.1 s, and switches to Special1 once it is full at 10
            // units, having taken 10 of the asteroid's 100 carbon.
            var near = Play.Asteroid(1.5f, 0f);
            var other = Play.Asteroid(-3f, 0f);
            var game = Play.Game(near, other);
            game.Cash = 50;
            var host = Play.Start(game);
            host.Run(GameHost.FrameTime, "1");
            host.Run(0.1f);
            var miner = game.Miners.Single();
            Assert.Single(Play.All<MinerScript>());
            Assert.Equal(FriendlyUnitStatuses.HeadingTowardsTarget, miner.Status);
            Assert.Equal(near.Id, miner.TargetAsteroidId);

            RunUntil(host, () => miner.Status == FriendlyUnitStatuses.Mining, 4f);
            Assert.Equal(0f, miner.Z);
            host.Run(3.1f);
            Assert.InRange(miner.CargoCount, 2, 3);
            RunUntil(host, () => miner.Status == FriendlyUnitStatuses.Special1, 15f);
            Assert.Equal(10, miner.CargoCount);
            Assert.Equal(90, near.Materials[0].Amount);

            // With one excavator owned, the second costs 200 and goes to the other asteroid,
            // because the first one is taken.
            game.Cash = 200;
            host.Run(GameHost.FrameTime, "1");
            host.Run(0.1f);
            Assert.Equal(other.Id, game.Miners[1].TargetAsteroidId);
        }

        [Fact]
        public void ATransportLoadsFromAnExcavatorFliesHomeAndUnloadsForCash()
        {
            var game = Play.Game(Play.Asteroid(1.5f, 0f));
            game.Cash = 50;
            var host = Play.Start(game);
            host.Run(GameHost.FrameTime, "1");
            var miner = game.Miners.Single();
            RunUntil(host, () => miner.Status == FriendlyUnitStatuses.Special1, 25f);

            // When the excavator is full, key 3 spends the 100 on a transport that targets it,
            // loads, flies home with all 10 units and unloads them for 10 cash, one per carbon
            // unit.
            game.Cash = 100;
            host.Run(GameHost.FrameTime, "3");
            Assert.Equal(0, game.Cash);
            host.Run(GameHost.FrameTime);
            var freighter = game.Freighters.Single();
            Assert.Single(Play.All<FreighterScript>());
            Assert.Equal(miner.Id, freighter.TargetMinerId);
            RunUntil(host, () => freighter.Status == FriendlyUnitStatuses.Loading, 3f);
            RunUntil(host, () => freighter.Status == FriendlyUnitStatuses.HeadingTowardsHome, 8f);
            Assert.Equal(10, freighter.CargoCount);
            RunUntil(host, () => freighter.Status == FriendlyUnitStatuses.Unloading, 3f);
            RunUntil(host, () => freighter.Status == FriendlyUnitStatuses.Idle, 8f);
            Assert.Equal(10, game.Cash);
        }

        [Fact]
        public void ABoughtFighterHuntsTheNearestEnemyShootsAtItsFireRateAndAKillPays()
        {
            // The fighter bought with 500 targets the tank at x 4 and attacks from within 1.05 of
            // it; 0.2 s into the attack the tank is down to 15 HP, and 0.6 s later it is gone,
            // paying 10, with the fighter idle a frame after.
            var game = Play.Game(Play.Asteroid(30f, 30f));
            game.Cash = 500;
            var tank = Play.Enemy(game, EnemyTypes.Tank, 4f, 0f);
            var host = Play.Start(game);
            host.Run(GameHost.FrameTime, "5");
            host.Run(GameHost.FrameTime);
            var fighter = game.Defenders.Single();
            Assert.Single(Play.All<DefenderScript>());
            Assert.Equal(FriendlyUnitStatuses.HeadingTowardsTarget, fighter.Status);
            Assert.Equal(tank.Id, fighter.TargetEnemyId);

            RunUntil(host, () => fighter.Status == FriendlyUnitStatuses.Attacking, 5f);
            Assert.True(Vector3.Distance(fighter.Location, tank.Location) < 1.05f);
            host.Run(0.2f);
            Assert.Equal(15f, tank.CurrHP);
            host.Run(0.6f);
            Assert.Equal(10, game.Cash);
            Assert.Empty(game.Enemies);
            Assert.Empty(Play.All<EnemyScript>());
            host.Run(GameHost.FrameTime);
            Assert.Equal(FriendlyUnitStatuses.Idle, fighter.Status);
        }

        [Fact]
        public void ASavedFighterComesBackAndStaysIdleWithNoEnemy()
        {
            // A defender added before Start appears at its saved position and, with no enemies
            // present, stays idle with an empty TargetEnemyId.
            var game = Play.Game(Play.Asteroid(30f, 30f));
            var saved = DefenderModel.CreateNew(1);
            saved.Status = FriendlyUnitStatuses.Idle;
            saved.SetLocation(new Vector3(2f, 3f, 0f));
            game.Defenders.Add(saved);
            var host = Play.Start(game);
            host.Run(2f);
            Assert.Equal(new Vector3(2f, 3f, 0f), Play.All<DefenderScript>().Single().transform.position);
            Assert.Equal(FriendlyUnitStatuses.Idle, saved.Status);
            Assert.Equal(Guid.Empty, saved.TargetEnemyId);
        }

        [Fact]
        public void TheClockRunsAndFromTheSecondNightTheGateSpawnsAWaveOfDaySteps()
        {
            // From 20:56 on day 2, four ticks bring hour 21 and the lair becomes active; the
            // announcement shows 0.2 s later, the wave brings two minions, and three seconds on
            // the text is gone with no third enemy.
            var game = Play.Game(Play.Asteroid(30f, 30f));
            game.Stardate.Day = 2;
            game.Stardate.FirstDay = false;
            game.Stardate.Hour = 20;
            game.Stardate.Minute = 56;
            var host = Play.Start(game);
            Assert.Equal("3289.2.20.56", Play.Shown(host, "Canvas/Stardate"));
            RunUntil(host, () => game.Lair.IsActive, 3f);
            Assert.Equal(21, game.Stardate.Hour);
            host.Run(0.2f);
            Assert.Equal("Pirates are coming!", Play.Shown(host, "Canvas/WaveAnnouncement(Clone)"));
            host.Run(3f);
            Assert.Equal(2, game.Enemies.Count);
            Assert.All(game.Enemies, e => Assert.Equal(EnemyTypes.Minion, e.Type));
            Assert.Equal(2, Play.All<EnemyScript>().Length);
            host.Run(3f);
            Assert.Null(Play.Shown(host, "Canvas/WaveAnnouncement(Clone)"));
            Assert.Equal(2, game.Enemies.Count);
        }

        [Fact]
        public void EnemiesFlyToTheBaseAndAttackItAndACarrierSpawnsMinions()
        {
            // The minion at x 3 reaches AttackingBase between x 0.45 and 0.51; two seconds later
            // the base is below 10000 HP, the game is still running, and within ten seconds the
            // carrier adds a third enemy, a minion.
            var game = Play.Game(Play.Asteroid(30f, 30f));
            var minion = Play.Enemy(game, EnemyTypes.Minion, 3f, 0f);
            Play.Enemy(game, EnemyTypes.Carrier, 20f, 0f);
            var host = Play.Start(game);
            RunUntil(host, () => minion.Status == EnemyStatuses.AttackingBase, 4f);
            Assert.InRange(minion.X, 0.45f, 0.51f);
            host.Run(2f);
            Assert.True(game.StarBase.HP < 10000);
            Assert.Equal(GameStates.Running, game.State);
            RunUntil(host, () => game.Enemies.Count > 2, 10f);
            Assert.Equal(EnemyTypes.Minion, game.Enemies.Last().Type);
            Assert.Equal(3, Play.All<EnemyScript>().Length);
        }

        [Fact]
        public void AnEnemyInRangeHitsAnExcavatorWorkingItsAsteroid()
        {
            // With the excavator at work on the asteroid at x 3 and its HP set to 30, the
            // soldier's first hit comes within 8 s, the excavator stands at 20 half a second later
            // and soon reaches Dying, and the soldier is still right of x 3.
            var game = Play.Game(Play.Asteroid(3f, 0f));
            game.Cash = 50;
            var soldier = Play.Enemy(game, EnemyTypes.Soldier, 8f, 0f);
            var host = Play.Start(game);
            host.Run(GameHost.FrameTime, "1");
            var miner = game.Miners.Single();
            RunUntil(host, () => miner.Status == FriendlyUnitStatuses.Mining, 7f);
            miner.HitPoints = 30;
            RunUntil(host, () => miner.HitPoints < 30, 8f);
            host.Run(0.5f);
            Assert.Equal(20, miner.HitPoints);
            RunUntil(host, () => miner.Status == FriendlyUnitStatuses.Dying, 3f);
            Assert.True(soldier.X > 3f);
        }

        [Fact]
        public void SpaceWithinOneUnitHitsTheClosestEnemyAndAKillPays()
        {
            // The soldier at 0.9 is within one unit, so the attack indicator is lit and a single
            // press of space kills it, paying 5 and removing it from the model and the scene.
            var game = Play.Game(Play.Asteroid(30f, 30f));
            var soldier = Play.Enemy(game, EnemyTypes.Soldier, 0.9f, 0f);
            var host = Play.Start(game);
            Assert.Equal("ATTACK", Play.Shown(host, "Canvas/HUD/AttackIndicator/Label"));
            host.Run(0.1f, "space");
            host.Run(GameHost.FrameTime);
            Assert.Equal(5, game.Cash);
            Assert.Empty(game.Enemies);
            Assert.Empty(Play.All<EnemyScript>());
        }
    }
}
