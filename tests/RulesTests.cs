/*
 * Checks the model rules directly, without running a scene: prices and level limits, buying, cargo
 * stacking and transfer, asteroid ores and mining, the stardate clock, cash formatting and ore
 * values, a save and load round trip, and model types that no scene uses yet. Each test builds a
 * fresh GameModel, or a lone model object, and reads the results back straight away, so no host or
 * frames are involved. The round trip writes to disk in a fresh folder from Play.NewDataFolder.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace ZentaVia.Games.Belter.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Cost depends on both count and level: a first miner costs 50, with one miner it costs
        /// 200, and at level 2 it costs 400; the level-up price of 1600 is shown as "$1,600", and
        /// at level 5 the texts become MAX LEVEL and "--".
        /// </summary>
        [Fact]
        public void CostsGrowWithCountAndLevel()
        {
            var game = GameModel.CreateNew();
            Assert.Equal(50, game.MinerCost);
            game.Miners.Add(MinerModel.CreateNew(1));
            Assert.Equal(200, game.MinerCost);
            game.MinerLevel = 2;
            Assert.Equal(400, game.MinerCost);
            Assert.Equal(1600, game.MinerLevelCost);
            Assert.Equal(100, game.FreighterCost);
            Assert.Equal(500, game.DefenderCost);
            Assert.Equal("$1,600", game.MinerLevelCostText);
            game.MinerLevel = 5;
            Assert.Equal("MAX LEVEL", game.MinerLevelText);
            Assert.Equal("--", game.MinerLevelCostText);
        }

        /// <summary>
        /// At 49 cash the 50-cost miner is refused and the cash is left alone; at exactly 50 it is
        /// bought, leaving 0, so the check includes equality, and the new miner starts in status
        /// New.
        /// </summary>
        [Fact]
        public void BuyingTakesCashOnlyWhenAffordableAndBelowMaxLevel()
        {
            var game = GameModel.CreateNew();
            game.Cash = 49;
            game.BuyMiner();
            Assert.Empty(game.Miners);
            Assert.Equal(49, game.Cash);

            game.Cash = 50;
            game.BuyMiner();
            Assert.Single(game.Miners);
            Assert.Equal(0, game.Cash);
            Assert.Equal(FriendlyUnitStatuses.New, game.Miners[0].Status);

            // With ample cash, level 5 still blocks the miner upgrade, so BuyMinerUpgrade leaves
            // the level at 5; CanBuy on MarketplaceItems.None is false.
            game.Cash = 100000;
            game.MinerLevel = 5;
            Assert.False(game.CanBuy(MarketplaceUpgrades.Miner));
            game.BuyMinerUpgrade();
            Assert.Equal(5, game.MinerLevel);
            Assert.False(game.CanBuy(MarketplaceItems.None));

            // One hull upgrade costs 2500 and brings hull, armor and cargo to level 2 together.
            game.BuyHullUpgrade();
            Assert.Equal(100000 - 2500, game.Cash);
            Assert.Equal(2, game.Ship.Hull.CurrentLevel);
            Assert.Equal(2, game.Ship.Armor.CurrentLevel);
            Assert.Equal(2, game.Ship.Cargo.CurrentLevel);
        }

        /// <summary>
        /// A second iron stack merges with the first, yet the OreModel passed first still reads 3,
        /// so the cargo keeps its own counts; two types give two entries and 3 + 2 + 5 = 10 units,
        /// a full hold, so a new cargo holds 10.
        /// </summary>
        [Fact]
        public void CargoStacksByTypeAndTransfersOneUnitAtATime()
        {
            var cargo = CargoModel.CreateNew();
            var ore = new OreModel { OreType = OreTypes.Iron, Amount = 3 };
            cargo.Add(ore);
            cargo.Add(new OreModel { OreType = OreTypes.Iron, Amount = 2 });
            cargo.Add(new OreModel { OreType = OreTypes.Gold, Amount = 5 });
            Assert.Equal(3, ore.Amount);
            Assert.Equal(2, cargo.Inventory.Count);
            Assert.True(cargo.IsFull);
            Assert.Equal(1f, cargo.Percentage);

            // Transfer takes one unit at a time from the first stack: five iron come out before
            // any gold, leaving 4 gold; once the hold is empty, Transfer returns null.
            for (var i = 0; i < 5; i++) Assert.Equal(OreTypes.Iron, cargo.Transfer().OreType);
            Assert.Equal(OreTypes.Gold, cargo.Transfer().OreType);
            Assert.Equal(4, cargo.TotalHeld);
            while (cargo.TotalHeld > 0) cargo.Transfer();
            Assert.Null(cargo.Transfer());
            Assert.True(cargo.IsEmpty);
        }

        /// <summary>
        /// A size-3 asteroid given SetOres(9) holds 500 units spread over all seven ore types in
        /// enum order 0 to 6, while SetOres(0) gives carbon alone.
        /// </summary>
        [Fact]
        public void AsteroidOresFollowSizeAndRingAndMiningNeverGoesBelowZero()
        {
            var asteroid = new AsteroidModel { SizeType = 3 };
            asteroid.SetOres(9);
            Assert.Equal(500, asteroid.Materials.Sum(m => m.Amount));
            Assert.Equal(Enumerable.Range(0, 7).Select(i => (OreTypes)i), asteroid.Materials.Select(m => m.OreType));

            asteroid.SetOres(0);
            Assert.Single(asteroid.Materials);
            // Mining 2 from 3 carbon yields 2 and then only the remaining 1; after that the mine
            // reads empty and further calls yield 0, never a negative amount.
            asteroid.Materials[0].Amount = 3;
            Assert.Equal(2, asteroid.Mine(2, 1).Amount);
            var last = asteroid.Mine(2, 1);
            Assert.Equal(1, last.Amount);
            Assert.Equal(OreTypes.Carbon, last.OreType);
            Assert.True(asteroid.MineIsEmpty);
            Assert.Equal(0, asteroid.Mine(2, 1).Amount);
        }

        /// <summary>
        /// One tick moves 20:59 to 21:00, which opens the spawn window; 180 more ticks are three
        /// hours, so day 365 rolls over into year 3290, day 1 at 0:00, which clears FirstDay and
        /// closes the window.
        /// </summary>
        [Fact]
        public void StardateRollsOverAndOpensTheSpawnWindowAtNine()
        {
            var date = new StardateModel { Year = 3289, Day = 365, Hour = 20, Minute = 59, FirstDay = true };
            date.Tick();
            Assert.Equal(21, date.Hour);
            Assert.True(date.CanSpawn);

            for (var i = 0; i < 3 * 60; i++) date.Tick();
            Assert.Equal("3290.1.0.0", date.DisplayString);
            Assert.False(date.FirstDay);
            Assert.False(date.CanSpawn);
        }

        /// <summary>
        /// Beautify puts a comma before each group of three digits; the expected ore values are 1
        /// for carbon, 16 for silver and 128 for diamond.
        /// </summary>
        [Fact]
        public void CashIsShownWithThousandsSeparatorsAndOresDoubleInValue()
        {
            Assert.Equal("999", GlobalLogic.Instance.Beautify(999));
            Assert.Equal("1,000", GlobalLogic.Instance.Beautify(1000));
            Assert.Equal("1,234,567", GlobalLogic.Instance.Beautify(1234567));
            Assert.Equal(1, GlobalLogic.Instance.GetOreValue(OreTypes.Carbon));
            Assert.Equal(16, GlobalLogic.Instance.GetOreValue(OreTypes.Silver));
            Assert.Equal(128, GlobalLogic.Instance.GetOreValue(OreTypes.Diamond));
        }

        /// <summary>
        /// A fresh folder has no save; after Save(false) succeeds, Load returns the cash, ship
        /// location, miner level, enemy type and asteroid Id, so asteroid identity survives the
        /// round trip.
        /// </summary>
        [Fact]
        public void ASaveFollowedByALoadBringsTheGameBack()
        {
            Play.NewDataFolder();
            Assert.False(GameModel.SaveExists());
            var game = Play.Game(Play.Asteroid(2f, 0f));
            game.Cash = 1234;
            game.Ship.SetLocation(new Vector3(3f, 4f, 0f));
            game.Miners.Add(MinerModel.CreateNew(2));
            Play.Enemy(game, EnemyTypes.Tank, 50f, 0f);
            Assert.True(game.Save(false));

            var loaded = GameModel.Load();
            Assert.Equal(1234, loaded.Cash);
            Assert.Equal(game.Ship.Location, loaded.Ship.Location);
            Assert.Equal(2, loaded.Miners.Single().CurrentLevel);
            Assert.Equal(EnemyTypes.Tank, loaded.Enemies.Single().Type);
            Assert.Equal(game.AsteroidFields[0].Asteroids[0].Id, loaded.AsteroidFields[0].Asteroids[0].Id);
        }

        [Fact]
        public void ModelCallsThatNoSceneUsesYetKeepTheirRules()
        {
            // The ledger balance is the sum of signed entries, 100 - 40 = 60, with both entries
            // kept in History; CanAfford accepts exactly the balance but not one more.
            var ledger = new CreditLedgerModel();
            ledger.Add(100, "ore", 1f);
            ledger.Add(-40, "miner", 2f);
            Assert.Equal(60, ledger.Balance);
            Assert.Equal(2, ledger.History.Count);
            Assert.True(ledger.CanAfford(60));
            Assert.False(ledger.CanAfford(61));

            // An asteroid 0.5 from the point makes AnyClose true, while a game with no asteroids
            // gives false.
            Assert.True(Play.Game(Play.Asteroid(5f, 0f), Play.Asteroid(0.5f, 0f)).AnyClose(Vector3.zero));
            Assert.False(Play.Game().AnyClose(Vector3.zero));

            // Holes 0 and 2 point at each other and hole 1 points at hole 3; distances are checked
            // to three decimal places, 33 for hole 0 and 66 for hole 3.
            var holes = WormholeModel.CreateWormholes();
            Assert.Equal(holes[2].Id, holes[0].TargetId);
            Assert.Equal(holes[0].Id, holes[2].TargetId);
            Assert.Equal(holes[3].Id, holes[1].TargetId);
            Assert.Equal(33f, holes[0].DistanceFromCenter, 3);
            Assert.Equal(66f, holes[3].DistanceFromCenter, 3);

            // A deployed level-3 turret reports 30 hit points, a max level of 5 and the location
            // it was given.
            var turret = new DefenseStructureModel { CurrentLevel = 3 };
            turret.Deploy(new Vector3(1f, 2f, 0f), Quaternion.identity);
            Assert.True(turret.Deployed);
            Assert.Equal(30, turret.HitPoints);
            Assert.Equal(5, turret.MaxLevel);
            Assert.Equal(new Vector3(1f, 2f, 0f), turret.Location);

            // Upgrade tiers read 0 until set, and a set tier reads back unchanged.
            var upgrades = new ShipUpgradeStateModel();
            Assert.Equal(0, upgrades.GetTier(UpgradeCategory.Combat));
            upgrades.SetTier(UpgradeCategory.Combat, 2);
            Assert.Equal(2, upgrades.GetTier(UpgradeCategory.Combat));

            // IsRespawning compares RespawnTime with Time.time: 5 s ahead counts as respawning, 1
            // s behind does not.
            Assert.True(new AsteroidRespawnRecordModel { RespawnTime = Time.time + 5f }.IsRespawning);
            Assert.False(new AsteroidRespawnRecordModel { RespawnTime = Time.time - 1f }.IsRespawning);
        }
    }
}
