/*
 * Starts GameScene on small hand-built games through Play.Start and checks the player's ship by
 * feeding keys, clicks and button presses to GameHost, then reading the text the host reports for
 * each UI object path. Flight, targeting, mining, selling at the base, buying through keys,
 * buttons and the spacedock, and the HUD indicators and pointers each get their own test. When a
 * test needs the ship at the base or far from it, it sets the PlayerScript transform directly. It
 * then checks the results against both the GameModel and the screen text.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZentaVia.Games.Belter.Host;

namespace ZentaVia.Games.Belter.Tests
{
    /// <summary>
    /// The player's ship: flight, targeting, mining, docking, the shop and the HUD.
    /// </summary>
    public class ShipTests
    {
        [Fact]
        public void KeysThrustTurnAndStrafeTheShipAndCSwitchesTheCamera()
        {
            var game = Play.Game(Play.Asteroid(30f, 30f));
            var host = Play.Start(game);
            // Holding w for a second and then coasting for three moves the ship straight up from
            // the origin with x still 0, and the Location label shows (x,y) to two decimals.
            host.Run(1f, "w");
            host.Run(3f);
            Assert.Equal(0f, game.Ship.X, 2);
            Assert.True(game.Ship.Y > 3f);
            Assert.Equal($"(0.00,{game.Ship.Y:0.00})", Play.Shown(host, "Canvas/Location"));

            var y = game.Ship.Y;
            host.Run(1f, "s");
            Assert.True(game.Ship.Y < y);

            // a held for one second turns the ship to 20 degrees, so d held for two seconds turns
            // it 40 degrees the other way, to -20, which reads as 340.
            host.Run(1f, "a");
            Assert.Equal(20f, game.Ship.RotZ, 0);
            host.Run(2f, "d");
            Assert.Equal(340f, game.Ship.RotZ, 0);

            host.Run(3f);
            var x = game.Ship.X;
            // After coasting, e and then q for a second each must together move the ship more than
            // half a unit along x.
            host.Run(1f, "e");
            host.Run(1f, "q");
            Assert.True(game.Ship.X > x + 0.5f);

            // After c, the main camera sits at local position (0,0,-10).
            host.Run(GameHost.FrameTime, "c");
            Assert.Equal(new Vector3(0f, 0f, -10f), Camera.main.transform.localPosition);
        }

        [Fact]
        public void TheClosestAsteroidIsTargetedAndAClickTargetsAnother()
        {
            // The asteroid at (1,1.5) is about 1.80 from the origin and the one at (-1,2) about
            // 2.24, so the first is targeted on start and the panel shows its 100 carbon.
            var near = Play.Asteroid(1f, 1.5f, 100);
            var far = Play.Asteroid(-1f, 2f, 37);
            var host = Play.Start(Play.Game(near, far));
            Assert.True(near.IsTargetted);
            Assert.Equal("100", Play.Shown(host, "Canvas/CenterPanel/TargetPanel(Clone)/Carbon"));
            Assert.Equal("0", Play.Shown(host, "Canvas/CenterPanel/TargetPanel(Clone)/Iron"));

            // A click at the far asteroid's projected screen point names the object hit and, half
            // a second later, moves the target to it with its 37 carbon; a click on empty space
            // reports nothing there.
            var point = Camera.main.WorldToScreenPoint(far.Location);
            Assert.Equal("clicked Asteroid(Clone)", host.Click(point.x, point.y));
            host.Run(0.5f);
            Assert.True(far.IsTargetted);
            Assert.False(near.IsTargetted);
            Assert.Equal("37", Play.Shown(host, "Canvas/CenterPanel/TargetPanel(Clone)/Carbon"));
            Assert.Equal("nothing there", host.Click(5f, 5f));
        }

        [Fact]
        public void MiningFillsTheCargoTakesFromAnExcavatorFirstAndEmptiesTheAsteroid()
        {
            // The small asteroid holds 2 carbon and lies 1.2 away against 2 for the big one, so m
            // mines it first; one unit shows the +1 popup and a cargo reading of 0.10, one unit of
            // a ten-unit hold.
            var small = Play.Asteroid(1.2f, 0f, 2);
            var big = Play.Asteroid(-2f, 0f);
            var game = Play.Game(small, big);
            var host = Play.Start(game);
            host.Run(0.5f, "m");
            Assert.Equal(1, game.Ship.Cargo.TotalHeld);
            Assert.Equal("+1", Play.Shown(host, "Ship/OreUp(Clone)/PlusText"));
            Assert.Equal("0.10", Play.Shown(host, "Canvas/Cargo"));
            Assert.Equal("1", Play.Shown(host, "Canvas/CenterPanel/TargetPanel(Clone)/Carbon"));

            // Two more seconds of m take the last unit; the emptied asteroid leaves the model and
            // the scene, and the big one becomes the target.
            host.Run(2f, "m");
            host.Run(GameHost.FrameTime);
            Assert.Equal(2, game.Ship.Cargo.TotalHeld);
            Assert.Null(game.AsteroidById(small.Id));
            Assert.Single(Play.All<AsteroidScript>());
            Assert.True(big.IsTargetted);

            // With 50 cash, key 1 buys an excavator, which mines the big asteroid for eight
            // seconds; one frame of m then adds a unit without changing the laser's NextFire, so
            // the unit came from the excavator's load and not from the laser.
            game.Cash = 50;
            host.Run(GameHost.FrameTime, "1");
            host.Run(8f);
            var miner = game.Miners.Single();
            Assert.Equal(big.Id, miner.TargetAsteroidId);
            var held = miner.CargoCount;
            Assert.True(held > 0);
            var nextFire = game.Ship.MiningLaser.NextFire;
            host.Run(GameHost.FrameTime, "m");
            Assert.Equal(3, game.Ship.Cargo.TotalHeld);
            Assert.Equal(nextFire, game.Ship.MiningLaser.NextFire);
        }

        [Fact]
        public void UAtTheBaseSellsOneUnitEachHalfSecond()
        {
            // At (5,0), two seconds of u sell nothing and the dock indicator is dim; once the ship
            // is moved onto the origin, 0.75 s of u sells two iron for 8 and leaves one unit.
            var game = Play.Game(Play.Asteroid(30f, 30f));
            game.Ship.Cargo.Add(new OreModel { OreType = OreTypes.Iron, Amount = 3 });
            game.Ship.SetLocation(new Vector3(5f, 0f, 0f));
            var host = Play.Start(game);
            host.Run(2f, "u");
            Assert.Equal(0, game.Cash);
            Assert.Contains("DOCK (dim)", host.Screen());

            Play.All<PlayerScript>().Single().transform.position = Vector3.zero;
            host.Run(0.75f, "u");
            Assert.Equal(8, game.Cash);
            Assert.Equal(1, game.Ship.Cargo.TotalHeld);
            Assert.Equal("$8", Play.Shown(host, "Canvas/Cash"));
        }

        [Fact]
        public void KeysAndBuyButtonsBuyWhenAffordableAndTheSpacedockOpensAndCloses()
        {
            var game = Play.Game(Play.Asteroid(30f, 30f));
            game.Cash = 49;
            var host = Play.Start(game);
            // At 49 cash the miner row shows 0 -> 1, $50 and a grey Buy label, and key 1 buys
            // nothing; half a second after the cash reaches 50 the label turns green, and key 1
            // then buys.
            Assert.Equal("0 -> 1", Play.Shown(host, "Canvas/Market/ItemMiner/Level"));
            Assert.Equal("$50", Play.Shown(host, "Canvas/Market/ItemMiner/Cost"));
            Assert.Equal("Buy (grey)", Play.Shown(host, "Canvas/Market/ItemMiner/BuyButton/Label"));
            host.Run(GameHost.FrameTime, "1");
            Assert.Empty(game.Miners);

            game.Cash = 50;
            host.Run(0.5f);
            Assert.Equal("Buy (green)", Play.Shown(host, "Canvas/Market/ItemMiner/BuyButton/Label"));
            host.Run(GameHost.FrameTime, "1");
            Assert.Single(game.Miners);
            Assert.Equal(0, game.Cash);

            game.Cash = 100;
            // The Buy Transport button spends the 100 on one freighter and returns null, as an
            // accepted press does.
            Assert.Null(host.Press("Buy Transport"));
            Assert.Single(game.Freighters);

            game.Cash = 100000;
            // Holding keys 2 to 8 together for 0.15 s spans several frames, yet the asserts below
            // require each purchase or upgrade to happen exactly once.
            host.Run(0.15f, "2", "3", "4", "5", "6", "7", "8");
            Assert.Equal(2, game.MinerLevel);
            Assert.Equal(2, game.Freighters.Count);
            Assert.Equal(2, game.FreighterLevel);
            Assert.Single(game.Defenders);
            Assert.Equal(2, game.DefenderLevel);
            Assert.Equal(2, game.Ship.Hull.CurrentLevel);
            Assert.Equal(2, game.Ship.MiningLaser.CurrentLevel);
            host.Run(GameHost.FrameTime);
            Assert.Equal("2 -> 3", Play.Shown(host, "Canvas/Market/UpgradeMiner/Level"));

            // Spacedock opens 13 marketplace entries under Marketplace; the miner item's button
            // buys a second miner, and Close removes the spacedock, leaving the 8 panels outside
            // it.
            Assert.Null(host.Press("Spacedock"));
            host.Run(GameHost.FrameTime);
            var docked = Play.All<MarketplacePanelScript>().Where(p => p.transform.parent.name == "Marketplace").ToList();
            Assert.Equal(13, docked.Count);
            docked.Single(p => p.Type == MarketplaceTypes.Item && p.Item == MarketplaceItems.Miner)
                .gameObject.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(2, game.Miners.Count);
            Assert.Null(host.Press("Close"));
            Assert.Empty(Play.All<SpacedockPanelScript>());
            Assert.Equal(8, Play.All<MarketplacePanelScript>().Length);
        }

        [Fact]
        public void TheHudShowsCashDateLocationIndicatorsInfoHelpAndFadesThePointers()
        {
            // The ship starts at the origin, with an asteroid 1.5 away and a soldier 0.8 away, so
            // the mine, dock and attack indicators are lit and the home and target pointers are
            // nearly transparent; the help header is one of five pages.
            var game = Play.Game(Play.Asteroid(1.5f, 0f));
            game.Cash = 1234567;
            Play.Enemy(game, EnemyTypes.Soldier, 0.8f, 0f);
            var host = Play.Start(game);
            host.Run(1.5f);
            Assert.Equal("$1,234,567", Play.Shown(host, "Canvas/Cash"));
            Assert.Equal(game.Stardate.DisplayString, Play.Shown(host, "Canvas/Stardate"));
            Assert.StartsWith("3289.1.0.", game.Stardate.DisplayString);
            Assert.Equal("(0.00,0.00)", Play.Shown(host, "Canvas/Location"));
            Assert.Equal("MINE", Play.Shown(host, "Canvas/HUD/MineIndicator/Label"));
            Assert.Equal("DOCK", Play.Shown(host, "Canvas/HUD/DockIndicator/Label"));
            Assert.Equal("ATTACK", Play.Shown(host, "Canvas/HUD/AttackIndicator/Label"));
            Assert.Contains(Play.Shown(host, "Canvas/HowToPlay/Header"), new[] { "How To Control Your Ship", "How To Handle Ores", "How To Automate Mining", "All About Ores", "The Scourge Of Pirates" });
            Assert.True(Play.All<HomePointerScript>().Single().canvasGroup.alpha < 0.1f);
            Assert.True(Play.All<TargetPointerScript>().Single().canvasGroup.alpha < 0.1f);

            // Moving the ship 50 units up dims mine and dock and fades the home pointer in.
            Play.All<PlayerScript>().Single().transform.position = new Vector3(0f, 50f, 0f);
            host.Run(2f);
            Assert.Equal("MINE (dim)", Play.Shown(host, "Canvas/HUD/MineIndicator/Label"));
            Assert.Equal("DOCK (dim)", Play.Shown(host, "Canvas/HUD/DockIndicator/Label"));
            Assert.True(Play.All<HomePointerScript>().Single().canvasGroup.alpha > 0.9f);
            // Home and the target lie behind the chase camera: the arrows sit at the bottom edge
            // and point down.
            Assert.InRange(Play.All<HomePointerScript>().Single().arrowUI.rotation.eulerAngles.z, 85f, 95f);
            Assert.InRange(Play.All<TargetPointerScript>().Single().arrowUI.rotation.eulerAngles.z, 90f, 100f);

            // Once the ship is derelict, the HUDInfo text appears in the Info label on the next
            // frame.
            game.Ship.Status = ShipStati.Derelict;
            game.HUDInfo = "Ship adrift";
            host.Run(GameHost.FrameTime);
            Assert.Equal("Ship adrift", Play.Shown(host, "Canvas/Info"));
        }
    }
}
