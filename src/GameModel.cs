/*
 * Holds the whole saved state of a game session (asteroid fields, ship, starbase, black hole,
 * enemy lair, enemies, the three friendly fleets with their levels, cash and stardate) and the
 * queries and purchases that act on it. The nearest-object searches measure from the ship's
 * location and return a Guid, or Guid.Empty when nothing qualifies, which callers resolve through
 * the ById lookups. Marketplace purchases ask CanBuy first and take the price before changing
 * counts or levels, because every price is computed from those counts and levels. Save writes the
 * object graph with BinaryFormatter as base64 text to belter.dat. Load reads it back through
 * SaveBinder and falls back to CreateNew on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    /// <summary>
    /// Marked [Serializable] because Save hands the whole instance to BinaryFormatter. Every field
    /// type reachable from here must be serializable, and it must also pass SaveBinder for Load to
    /// rebuild it.
    /// </summary>
    [Serializable]
    public class GameModel
    {
        // Game World
        public List<AsteroidFieldModel> AsteroidFields;

        public ShipModel Ship;
        public StarbaseModel StarBase;
        public BlackHoleModel Blackhole;
        public EnemyLairModel Lair;
        public List<EnemyModel> Enemies;

        public int Level;

        /// <summary>
        /// Spent by the Buy methods and raised by the starbase when it unloads ore. CanBuy compares
        /// prices against it.
        /// </summary>
        public int Cash;

        public string HUDInfo;
        public StardateModel Stardate;
        /// <summary>
        /// CreateNew starts it at Running, and StarbaseModel.TakeDamage sets it to GameOverLoss
        /// once the starbase's HP drops below 1.
        /// </summary>
        public GameStates State;

        /// <summary>
        /// Stamp of the last background save. Save returns early while it is less than 5 seconds
        /// old.
        /// </summary>
        public DateTime LastSaveDT;

        /// <summary>
        /// Removes every enemy with this id. The Any check only skips the removal pass when no
        /// enemy matches.
        /// </summary>
        public void RemoveEnemyById(Guid id)
        {
            if (Enemies.Any(e => e.Id == id))
                Enemies.RemoveAll(e => e.Id == id);
        }
        /// <summary>
        /// Removes matching asteroids only from the first field that holds the id. An asteroid with
        /// the same id in a later field stays.
        /// </summary>
        public void RemoveAsteroidById(Guid id)
        {
            if (AsteroidFields.Any(af => af.Asteroids.Any(a => a.Id == id)))
                AsteroidFields.First(af => af.Asteroids.Any(a => a.Id == id)).Asteroids.RemoveAll(a => a.Id == id);
        }

        #region Asteroid Stuff
        /// <summary>
        /// Returns the first asteroid with this id, searched field by field, or null when no field
        /// holds it.
        /// </summary>
        public AsteroidModel AsteroidById(Guid id)
        {
            if (AsteroidFields.Any(af => af.Asteroids.Any(a => a.Id == id)))
                return AsteroidFields.First(af => af.Asteroids.Any(a => a.Id == id)).Asteroids.First(a => a.Id == id);
            else
                return null;
        }
        /// <summary>
        /// The first asteroid with IsTargetted set, in field order, or null. SetTarget clears every
        /// other flag, so right after it there is exactly one.
        /// </summary>
        public AsteroidModel TargetAsteroid
        {
            get
            {
                if (AsteroidFields.Any(af => af.Asteroids.Any(a => a.IsTargetted)))
                    return AsteroidFields.First(af => af.Asteroids.Any(a => a.IsTargetted)).Asteroids.First(a => a.IsTargetted);
                else
                    return null;
            }
        }
        /// <summary>
        /// True when any asteroid, active or not, lies strictly less than 1 unit from pos. One at
        /// distance 0.99 returns true; one at exactly 1.0 does not.
        /// </summary>
        public bool AnyClose(Vector3 pos)
        {
            foreach (var f in AsteroidFields)
            {
                foreach (var p in f.Asteroids)
                {
                    if (Vector3.Distance(p.Location, pos) < 1) return true;
                }
            }
            return false;
        }
        #endregion
        #region Miner stuff
        /// <summary>
        /// Like the other ById lookups, returns null rather than throwing when the id is absent.
        /// </summary>
        public MinerModel MinerById(Guid id)
        {
            if (Miners.Any(m => m.Id == id))
                return Miners.First(m => m.Id == id);
            else
                return null;
        }
        #endregion
        #region Defender stuff
        public DefenderModel DefenderById(Guid id)
        {
            if (Defenders.Any(d => d.Id == id))
                return Defenders.First(d => d.Id == id);
            else
                return null;

        }
        #endregion
        #region Freighter stuff
        public FreighterModel FreighterById(Guid id)
        {
            if (Freighters.Any(f => f.Id == id))
                return Freighters.First(f => f.Id == id);
            else
                return null;
        }
        #endregion
        #region Enemy stuff
        /// <summary>
        /// Does nothing on the stardate's first day; after that it hands off to the lair, which
        /// begins spawning.
        /// </summary>
        public void SpawnEnemies()
        {
            if (Stardate.FirstDay)
                return;
            Lair.BeginSpawning();
        }
        public EnemyModel EnemyById(Guid id)
        {
            if (Enemies.Any(e => e.Id == id))
                return Enemies.First(e => e.Id == id);
            else
                return null;
        }
        #endregion
        #region AI Stuff
        /// <summary>
        /// Counts only enemies whose IsActive is set, not the full length of Enemies.
        /// </summary>
        public int ActiveEnemies
        {
            get
            {
                return (Enemies.Count(e => e.IsActive));
            }
        }

        /// <summary>
        /// Finds the active asteroid nearest Ship.Location that no miner already has as its
        /// TargetAsteroidId. Each field is scanned up to its AsteroidCount. The comparison is
        /// strict, so on a tie the earlier asteroid is kept.
        /// </summary>
        public Guid ClosestAsteroid(float x, float y)
        {
            // Starting minimum: a candidate has to be strictly closer than 999999 to be picked.
            float closestDist = 999999f;
            int closestAF = -1;
            int closestA = -1;

            for (int a = 0; a < AsteroidFields.Count; a++)
            {
                for (int b = 0; b < AsteroidFields[a].AsteroidCount; b++)
                {
                    if (AsteroidFields[a].Asteroids[b].IsActive)
                    {
                        var dist = Vector3.Distance(Ship.Location, AsteroidFields[a].Asteroids[b].Location);
                        // Example: asteroids at 3 and 5 from the ship, with the one at 3 already
                        // claimed by a miner, so the one at 5 is returned.
                        if (dist < closestDist && !Miners.Any(m => m.TargetAsteroidId == AsteroidFields[a].Asteroids[b].Id))
                        {
                            closestAF = a;
                            closestA = b;
                            closestDist = dist;
                        }
                    }
                }
            }

            // An index of -1 means no active, unclaimed asteroid was found, and the caller gets
            // Guid.Empty.
            if (closestAF > -1 && closestA > -1)
            {
                return (AsteroidFields[closestAF].Asteroids[closestA].Id);
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Returns the enemy nearest the ship that no defender already targets. Unlike
        /// ClosestAsteroid it does not check IsActive. It returns Guid.Empty when there are no
        /// enemies or every one is claimed.
        /// </summary>
        public Guid ClosestEnemy()
        {
            float closestDist = 999999f;
            int closestE = -1;
            for (int e = 0; e < Enemies.Count; e++)
            {
                float dist = Vector3.Distance(Ship.Location, Enemies[e].Location);
                if (dist < closestDist)
                {
                    // The claim check runs only for enemies nearer than the current best, so the
                    // scan over Defenders is skipped for enemies farther away.
                    if (!Defenders.Any(a => a.TargetEnemyId == Enemies[e].Id))
                    {
                        closestE = e;
                        closestDist = dist;
                    }
                }
            }
            
            if (closestE > -1)
            {
                return (Enemies[closestE].Id);
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Returns the miner nearest the ship, skipping miners heading toward a target or heading
        /// home. With withCargo true, a miner must also hold at least one cargo item; with false,
        /// any remaining miner counts. It returns Guid.Empty when none fits.
        /// </summary>
        public Guid ClosestMiner(bool withCargo)
        {
            float closestDist = 999999f;
            int closestM = -1;
            for (int m = 0; m < Miners.Count; m++)
            {
                if (Miners[m].Status == FriendlyUnitStatuses.HeadingTowardsTarget || Miners[m].Status == FriendlyUnitStatuses.HeadingTowardsHome)
                    continue;
                
                float dist = Vector3.Distance(Ship.Location, Miners[m].Location);
                if (dist < closestDist)
                {
                    // Example: miners at 2 (CargoCount 0) and 4 (CargoCount 3). withCargo true
                    // returns the one at 4; false returns the one at 2.
                    if ((withCargo && Miners[m].CargoCount > 0) || !withCargo)
                    {
                        closestM = m;
                        closestDist = dist;
                    }
                }
            }

            if (closestM > -1)
            {
                return (Miners[closestM].Id);
            }
            return Guid.Empty;
        }
        #endregion
        #region Targeting Settings
        /// <summary>
        /// Marks the asteroid nearest the ship as the target. Unlike ClosestAsteroid, it also
        /// counts inactive and miner-claimed asteroids. It does nothing when no field holds any
        /// asteroid.
        /// </summary>
        public void TargetClosestAsteroid()
        {
            float closestDist = 999999f;
            int closestAF = -1;
            int closestA = -1;

            for (int a = 0; a < AsteroidFields.Count; a++)
            {
                for (int b = 0; b < AsteroidFields[a].AsteroidCount; b++)
                {
                    var dist = Vector3.Distance(Ship.Location, AsteroidFields[a].Asteroids[b].Location);
                    if (dist < closestDist)
                    {
                        closestAF = a;
                        closestA = b;
                        closestDist = dist;
                    }
                }
            }
            if (closestAF > -1 && closestA > -1)
            {
                SetTarget(AsteroidFields[closestAF].Asteroids[closestA]);
            }
        }
        #endregion

        /// <summary>
        /// Each fleet list pairs with a level field. The Buy methods create new units at that
        /// level, and both the unit price and the level-upgrade price scale with it.
        /// </summary>
        public List<DefenderModel> Defenders;
        public int DefenderLevel;
        public List<FreighterModel> Freighters;
        public int FreighterLevel;
        public List<MinerModel> Miners;
        public int MinerLevel;

        /// <summary>
        /// A fresh game at level 0 with no cash, empty lists, every fleet level at 1 and the
        /// stardate on its first day. Load starts from this and keeps it whenever the save can't be
        /// read.
        /// </summary>
        public static GameModel CreateNew()
        {
            return new GameModel
            {
                AsteroidFields = new List<AsteroidFieldModel>(),
                Ship = ShipModel.CreateNew(),
                StarBase = StarbaseModel.CreateNew(),
                Blackhole = BlackHoleModel.CreateNew(),
                Level = 0,
                Cash = 0,
                Stardate = new StardateModel()
                {
                    FirstDay = true,
                    Day = 1,
                    Year = 3289
                },
                Enemies = new List<EnemyModel>(),
                Defenders = new List<DefenderModel>(),
                Freighters = new List<FreighterModel>(),
                Miners = new List<MinerModel>(),
                DefenderLevel = 1,
                FreighterLevel = 1,
                MinerLevel = 1,
                Lair = EnemyLairModel.CreateLair(),
                State = GameStates.Running
            };
        }
        /// <summary>
        /// Clears IsTargetted on every asteroid in every field before setting it on the given one,
        /// which keeps TargetAsteroid unambiguous.
        /// </summary>
        public void SetTarget(AsteroidModel asteroid)
        {
            AsteroidFields.ForEach(af => af.Asteroids.ForEach(a => a.IsTargetted = false));
            asteroid.IsTargetted = true;
        }

        /// <summary>
        /// Returns true without writing while the last background save is under 5 seconds old. With
        /// asTask, it serializes now and writes the file on a thread-pool task; the return value
        /// then reflects only the serialization, and write errors are only logged. With asTask
        /// false, it does both steps on the calling thread and returns false on any error.
        /// </summary>
        public bool Save(bool asTask = true)
        {
            if ((DateTime.Now - LastSaveDT).TotalSeconds < 5)
                return true;

            bool success = true;

            if (asTask)
            {
                // The game is serialized here, on the game thread, so that its lists can't change
                // while they are read; only the file is written in the background.
                LastSaveDT = DateTime.Now;
                // LastSaveDT is already stamped at this point, so even a failed serialization
                // holds off the next save for 5 seconds.
                var memoryStream = new System.IO.MemoryStream();
                try
                {
                    new BinaryFormatter().Serialize(memoryStream, this);
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex);
                    return false;
                }
                // The task takes over the memory stream; its using block disposes the stream once
                // the bytes are written.
                Task.Run(() =>
            {
                try
                {
                    using (memoryStream)
                    {
                        // File.CreateText replaces any existing belter.dat. The file holds the
                        // formatter's bytes as base64 text, which Load decodes.
                        using (System.IO.TextWriter tw = System.IO.File.CreateText(System.IO.Path.Combine(GlobalLogic.Instance.MainPath, "belter.dat")))
                        {
                            tw.Write(Convert.ToBase64String(memoryStream.ToArray()));
                        }
                    }
                    Debug.Log("Game Saved");
                }
                catch (System.Exception ex)
                {
                    success = false;
                    Debug.Log(ex);
                }
            });
            }
            else
                try
                {
                    // This synchronous path does not stamp LastSaveDT, so it never holds off a
                    // later save.
                    BinaryFormatter bFormatter = new BinaryFormatter();


                    using (var memoryStream = new System.IO.MemoryStream())
                    {
                        bFormatter.Serialize(memoryStream, this);
                        using (System.IO.TextWriter tw = System.IO.File.CreateText(System.IO.Path.Combine(GlobalLogic.Instance.MainPath, "belter.dat")))
                        {
                            tw.Write(Convert.ToBase64String(memoryStream.ToArray()));
                        }
                    }
                    Debug.Log("Game Saved");
                }
                catch (System.Exception ex)
                {
                    success = false;
                    Debug.Log(ex);
                }
            return success;
        }

        /// <summary>
        /// Checks only that belter.dat exists under MainPath, not that it can be read. Load still
        /// falls back to a new game for a file it can't read.
        /// </summary>
        public static bool SaveExists()
        {
            return System.IO.File.Exists(System.IO.Path.Combine(GlobalLogic.Instance.MainPath, "belter.dat"));
        }

        /// <summary>
        /// Starts from CreateNew and replaces that with the deserialized game. An empty or
        /// whitespace-only file, a root object that isn't a GameModel, or any exception (missing
        /// file, bad base64, a type refused by SaveBinder) leaves a fresh game instead.
        /// </summary>
        public static GameModel Load()
        {
            var g = GameModel.CreateNew();
            try
            {
                // SaveBinder limits which types the stream may name. A refused type throws, and
                // the catch below turns that into a new game.
                BinaryFormatter bFormatter = new BinaryFormatter { Binder = new SaveBinder() };

                using (System.IO.TextReader tr = System.IO.File.OpenText(System.IO.Path.Combine(GlobalLogic.Instance.MainPath, "belter.dat")))
                {
                    string fileContent = tr.ReadToEnd();
                    if (!string.IsNullOrWhiteSpace(fileContent))
                    {
                        byte[] fileContentByteArray = Convert.FromBase64String(fileContent);
                        using (var memoryStream = new System.IO.MemoryStream(fileContentByteArray, 0, fileContentByteArray.Length))
                        {
                            memoryStream.Write(fileContentByteArray, 0, fileContentByteArray.Length);
                            memoryStream.Position = 0;
                            // The as-cast gives null when the root object isn't a GameModel; the
                            // null check just below handles that case.
                            g = bFormatter.Deserialize(memoryStream) as GameModel;
                        }
                        if (g == null)
                            g = GameModel.CreateNew();
                        else
                            Debug.Log("Game Loaded");
                    }
                }
            }
            catch (System.Exception ex)
            {
                g = GameModel.CreateNew();
                Debug.Log(ex);
            }
            return g;
        }

        /// <summary>
        /// Lets a save name only the game's own types, lists and arrays of them, and the system's
        /// primitives, strings, Guids and DateTimes, so that a file edited by someone else can't
        /// have the formatter build any other type.
        /// </summary>
        sealed class SaveBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Resolves the type from the names written in the stream. A name that can't be
                // resolved, or one outside the allowed set, throws.
                var type = Type.GetType($"{typeName}, {assemblyName}");
                if (type == null || !IsSaved(type))
                    throw new System.Runtime.Serialization.SerializationException($"{typeName} is not a saved type");
                return type;
            }

            /// <summary>
            /// Arrays are checked by their element type, and generics are allowed only as a
            /// List&lt;&gt; of an allowed type. Anything else must come from the game's own
            /// assembly or be a primitive, string, Guid or DateTime. List&lt;EnemyModel&gt; passes;
            /// any other generic type definition is refused.
            /// </summary>
            static bool IsSaved(Type type) =>
                type.IsArray ? IsSaved(type.GetElementType()) :
                type.IsGenericType ? type.GetGenericTypeDefinition() == typeof(List<>) && IsSaved(type.GetGenericArguments()[0]) :
                type.Assembly == typeof(GameModel).Assembly || type.IsPrimitive || type == typeof(string) || type == typeof(Guid) || type == typeof(DateTime);
        }

        /// <summary>
        /// The next defender costs DefenderLevel × (current count + 1) × 500, so level 2 with 3
        /// defenders costs 2 × 4 × 500 = 4000. A level upgrade costs 1500 per current level.
        /// </summary>
        public int DefenderCost { get { return (DefenderLevel * (this.Defenders.Count + 1)) * 500; } }
        public int DefenderLevelCost { get { return DefenderLevel * 1500; } }

        public string DefendersText { get { return $"{this.Defenders.Count} -> {this.Defenders.Count + 1}"; } }
        /// <summary>
        /// Marketplace display texts. The level texts switch to MAX LEVEL and -- once the level
        /// equals its Constants maximum.
        /// </summary>
        public string DefenderLevelText { get { return DefenderLevel == Constants.MAX_DEFENDER_LEVEL ? "MAX LEVEL" : $"{DefenderLevel} -> {DefenderLevel + 1}"; } }

        public string DefenderCostText { get { return $"${GlobalLogic.Instance.Beautify(DefenderCost)}"; } }
        public string DefenderLevelCostText { get { return DefenderLevel == Constants.MAX_DEFENDER_LEVEL ? "--" : $"${GlobalLogic.Instance.Beautify(DefenderLevelCost)}"; } }

        /// <summary>
        /// Same shape as the defender prices, with 100 per freighter and 1000 per current level for
        /// the upgrade. Level 1 with 2 freighters costs 1 × 3 × 100 = 300.
        /// </summary>
        public int FreighterCost { get { return (this.FreighterLevel * (this.Freighters.Count + 1)) * 100; } }
        public int FreighterLevelCost { get { return this.FreighterLevel * 1000; } }

        public string FreightersText { get { return $"{this.Freighters.Count} -> {this.Freighters.Count + 1}"; } }
        public string FreighterLevelText { get { return FreighterLevel == Constants.MAX_FREIGHTER_LEVEL ? "MAX LEVEL" : $"{FreighterLevel} -> {FreighterLevel + 1}"; } }

        public string FreighterCostText { get { return $"${GlobalLogic.Instance.Beautify(FreighterCost)}"; } }
        public string FreighterLevelCostText { get { return FreighterLevel == Constants.MAX_FREIGHTER_LEVEL ? "--" : $"${GlobalLogic.Instance.Beautify(FreighterLevelCost)}"; } }

        

        /// <summary>
        /// The first miner costs a flat 50; after that the price is level × (count + 1) × 100, so
        /// level 2 with 1 miner costs 400. A level upgrade costs 800 per current level.
        /// </summary>
        public int MinerCost { get { return Miners.Count == 0 ? 50 : (this.MinerLevel * (this.Miners.Count + 1)) * 100; } }
        public int MinerLevelCost { get { return this.MinerLevel * 800; } }

        public string MinersText { get { return $"{this.Miners.Count} -> {this.Miners.Count + 1}"; } }
        public string MinerLevelText { get { return MinerLevel == Constants.MAX_MINER_LEVEL ? "MAX LEVEL" : $"{MinerLevel} -> {MinerLevel + 1}"; } }

        public string MinerCostText { get { return $"${GlobalLogic.Instance.Beautify(MinerCost)}"; } }
        public string MinerLevelCostText { get { return MinerLevel == Constants.MAX_MINER_LEVEL ? "--" : $"${GlobalLogic.Instance.Beautify(MinerLevelCost)}"; } }

        /// <summary>
        /// The ship part texts use each part's own IsMaxLevel and Cost instead of Constants.
        /// </summary>
        public string ArmorLevelText { get { return Ship.Armor.IsMaxLevel ? "MAX LEVEL" : $"{Ship.Armor.CurrentLevel} -> {Ship.Armor.CurrentLevel + 1}"; } }
        public string ArmorLevelCostText { get { return Ship.Armor.IsMaxLevel ? "--" : $"${GlobalLogic.Instance.Beautify(Ship.Armor.Cost)}"; } }

        public string CargoLevelText { get { return Ship.Cargo.IsMaxLevel ? "MAX LEVEL" : $"{Ship.Cargo.CurrentLevel} -> {Ship.Cargo.CurrentLevel + 1}"; } }
        public string CargoLevelCostText { get { return Ship.Cargo.IsMaxLevel ? "--" : $"${GlobalLogic.Instance.Beautify(Ship.Cargo.Cost)}"; } }

        public string HullLevelText { get { return Ship.Hull.IsMaxLevel ? "MAX LEVEL" : $"{Ship.Hull.CurrentLevel} -> {Ship.Hull.CurrentLevel + 1}"; } }
        public string HullLevelCostText { get { return Ship.Hull.IsMaxLevel ? "--" : $"${GlobalLogic.Instance.Beautify(Ship.Hull.Cost)}"; } }

        public string MiningLaserLevelText { get { return Ship.MiningLaser.IsMaxLevel ? "MAX LEVEL" : $"{Ship.MiningLaser.CurrentLevel} -> {Ship.MiningLaser.CurrentLevel + 1}"; } }
        public string MiningLaserLevelCostText { get { return Ship.MiningLaser.IsMaxLevel ? "--" : $"${GlobalLogic.Instance.Beautify(Ship.MiningLaser.Cost)}"; } }

        /// <summary>
        /// Unit purchases only compare Cash with the current price; nothing here caps how many
        /// units can be owned. Items not listed return false.
        /// </summary>
        public bool CanBuy(MarketplaceItems item)
        {
            switch(item)
            {
                case MarketplaceItems.Defender:
                    return (this.Cash >= this.DefenderCost);
                case MarketplaceItems.Freighter:
                    return (this.Cash >= this.FreighterCost);
                case MarketplaceItems.Miner:
                    return (this.Cash >= this.MinerCost);
                default:
                    return false;
            }
        }
        /// <summary>
        /// Ship parts are capped through IsMaxLevel and fleet levels through their Constants
        /// maximum. Each case also needs enough Cash.
        /// </summary>
        public bool CanBuy(MarketplaceUpgrades upgrade)
        {
            switch (upgrade)
            {
                case MarketplaceUpgrades.Armor:
                    return ((this.Cash >= this.Ship.Armor.Cost) && (this.Ship.Armor.IsMaxLevel == false));
                case MarketplaceUpgrades.CargoSpace:
                    return ((this.Cash >= this.Ship.Cargo.Cost) && (this.Ship.Cargo.IsMaxLevel == false));
                case MarketplaceUpgrades.Defender:
                    return ((this.Cash >= this.DefenderLevelCost) && (this.DefenderLevel < Constants.MAX_DEFENDER_LEVEL)); 
                case MarketplaceUpgrades.Freighter:
                    return ((this.Cash >= this.FreighterLevelCost) && (this.FreighterLevel < Constants.MAX_FREIGHTER_LEVEL));
                case MarketplaceUpgrades.HullPoints:
                    return ((this.Cash >= this.Ship.Hull.Cost) && (this.Ship.Hull.IsMaxLevel == false));
                case MarketplaceUpgrades.Miner:
                    return ((this.Cash >= this.MinerLevelCost) && (this.MinerLevel < Constants.MAX_MINER_LEVEL));
                case MarketplaceUpgrades.MiningLaser:
                    return ((this.Cash >= this.Ship.MiningLaser.Cost) && (this.Ship.MiningLaser.IsMaxLevel == false));
                default:
                    return false;
            }
        }
        /// <summary>
        /// The price is taken before the Add because DefenderCost grows with Defenders.Count. At
        /// level 1 with no defenders this charges 500; read after the Add, the price would be 1000.
        /// Does nothing when CanBuy refuses.
        /// </summary>
        public void BuyDefender()
        {
            if (this.CanBuy(MarketplaceItems.Defender))
            {
                this.Cash -= this.DefenderCost;
                this.Defenders.Add(DefenderModel.CreateNew(DefenderLevel));
            }
        }
        public void BuyFreighter()
        {
            if (this.CanBuy(MarketplaceItems.Freighter))
            {
                this.Cash -= this.FreighterCost;
                this.Freighters.Add(FreighterModel.CreateNew(FreighterLevel));
            }
        }
        /// <summary>
        /// Same order as BuyDefender, so the first miner costs 50 because Miners.Count is still 0
        /// when the price is read.
        /// </summary>
        public void BuyMiner()
        {
            if (this.CanBuy(MarketplaceItems.Miner))
            {
                this.Cash -= this.MinerCost;
                this.Miners.Add(MinerModel.CreateNew(MinerLevel));
            }
        }

        /// <summary>
        /// Each part upgrade charges the current level's Cost before raising the level, so the
        /// price paid is the one shown in the texts.
        /// </summary>
        public void BuyArmorUpgrade()
        {
            if (this.CanBuy(MarketplaceUpgrades.Armor))
            {
                this.Cash -= this.Ship.Armor.Cost;
                this.Ship.Armor.CurrentLevel++;
            }
        }
        public void BuyCargoSpaceUpgrade()
        {
            if (this.CanBuy(MarketplaceUpgrades.CargoSpace))
            {
                this.Cash -= this.Ship.Cargo.Cost;
                this.Ship.Cargo.CurrentLevel++;
            }
        }
        /// <summary>
        /// Only units bought afterwards are created at the new level; this method does not touch
        /// existing defenders.
        /// </summary>
        public void BuyDefenderUpgrade()
        {
            if (this.CanBuy(MarketplaceUpgrades.Defender))
            {
                this.Cash -= this.DefenderLevelCost;
                this.DefenderLevel++;
            }
        }
        public void BuyFreighterUpgrade()
        {
            if (this.CanBuy(MarketplaceUpgrades.Freighter))
            {
                this.Cash -= this.FreighterLevelCost;
                this.FreighterLevel++;
            }
        }
        /// <summary>
        /// A hull upgrade also raises Armor and Cargo by one level each, for the hull's price
        /// alone. CanBuy checks only the hull's own max level.
        /// </summary>
        public void BuyHullUpgrade()
        {
            if (this.CanBuy(MarketplaceUpgrades.HullPoints))
            {
                this.Cash -= this.Ship.Hull.Cost;
                this.Ship.Hull.CurrentLevel++;
                this.Ship.Armor.CurrentLevel++;
                this.Ship.Cargo.CurrentLevel++;
            }
        }
        public void BuyMinerUpgrade()
        {
            if (this.CanBuy(MarketplaceUpgrades.Miner))
            {
                this.Cash -= this.MinerLevelCost;
                this.MinerLevel++;
            }
        }
        public void BuyMiningLaserUpgrade()
        {
            if (this.CanBuy(MarketplaceUpgrades.MiningLaser))
            {
                this.Cash -= this.Ship.MiningLaser.Cost;
                this.Ship.MiningLaser.CurrentLevel++;
            }
        }

        /// <summary>
        /// Finds the nearest miner, freighter and defender to location separately, then returns the
        /// one whose distance is strictly below the other two. A tie between kinds gives null: with
        /// a miner at 5, a freighter at 5 and a defender at 8, no kind wins. An empty list keeps
        /// its 999999 distance and can't win, so three empty lists also give null.
        /// </summary>
        public FriendlyUnitModel ClosestFriendly(Vector3 location)
        {
            float closestMinerDist = 999999f;
            int closestMinerIndex = -1;

            float closestFreighterDist = 999999f;
            int closestFreighterIndex = -1;

            float closestDefenderDist = 999999f;
            int closestDefenderIndex = -1;

            for(int m = 0; m < Miners.Count; m++)
            {
                var mdist = Vector3.Distance(location, Miners[m].Location);
                if(mdist < closestMinerDist)
                {
                    closestMinerIndex = m;
                    closestMinerDist = mdist;
                }
            }
            for (int m = 0; m < Freighters.Count; m++)
            {
                var mdist = Vector3.Distance(location, Freighters[m].Location);
                if (mdist < closestFreighterDist)
                {
                    closestFreighterIndex = m;
                    closestFreighterDist = mdist;
                }
            }
            for (int m = 0; m < Defenders.Count; m++)
            {
                var mdist = Vector3.Distance(location, Defenders[m].Location);
                if (mdist < closestDefenderDist)
                {
                    closestDefenderIndex = m;
                    closestDefenderDist = mdist;
                }
            }
            if(closestMinerIndex > -1 && closestMinerDist < closestFreighterDist && closestMinerDist < closestDefenderDist)
            {
                return(Miners[closestMinerIndex]);
            }
            if (closestFreighterIndex > -1 && closestFreighterDist < closestMinerDist && closestFreighterDist < closestDefenderDist)
            {
                return (Freighters[closestFreighterIndex]);
            }
            if (closestDefenderIndex > -1 && closestDefenderDist < closestFreighterDist && closestDefenderDist < closestMinerDist)
            {
                return (Defenders[closestDefenderIndex]);
            }
            return null;
        }
    }
}
