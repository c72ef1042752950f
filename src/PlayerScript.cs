/*
 * Drives the player ship from the keyboard and keeps the shared game state in step with the ship's
 * transform. While the ship is derelict Update does nothing. Otherwise FreeFlightLogic reads keys,
 * changes velocity, strafe and rotation, and triggers buying, saving, mining, unloading and
 * attacking; Update then moves the transform and writes its position and heading back to the game.
 * Distance checks against the asteroid target, the dock at the origin and the closest enemy gate
 * those actions and set the HUD flags. Cooldown times keep held keys from repeating an action on
 * every frame.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace ZentaVia.Games.Belter
{

    public class PlayerScript : MonoBehaviour
    {
        /// <summary>
        /// Sideways speed along transform.right in units per second. It is positive from StrafeLeft
        /// (E), negative from StrafeRight (Q), and decays toward zero when neither key is held.
        /// </summary>
        private float _Strafe;

        public EngineScript Engine1;
        public EngineScript Engine2;
        public EngineScript ReverseEngine1;
        public EngineScript ReverseEngine2;
        public ThrusterScript RightThruster1;
        public ThrusterScript LeftThruster1;
        public ThrusterScript RightThruster2;
        public ThrusterScript LeftThruster2;
        public MiningLaserScript MiningLaser;
        public HUDDisplayScript HUD;
        public OreUpScript OreUpPrefab;
        public Transform HUDTransform;

        public Transform MainCanvas;
        public GameObject SavingGamePrefab;

        /// <summary>
        /// Either 0 or 1, the camera view last chosen by ChangeCamera.
        /// </summary>
        private int _CamIndex;

        /// <summary>
        /// Filled once in Start, so panels created after that are not in this list.
        /// </summary>
        List<MarketplacePanelScript> _Market;

        void Start()
        {
            _CamIndex = 0;
            // Advances the stardate once per second, the first time one second after start; the
            // string must match the Tick method name.
            InvokeRepeating("Tick", 1.0f, 1.0f);

            _Market = new List<MarketplacePanelScript>();
            _Market.AddRange(FindObjectsByType<MarketplacePanelScript>(FindObjectsSortMode.None).ToList());

            transform.position = GlobalLogic.Instance.Game.Ship.Location;
        }

        /// <summary>
        /// Each lookup scans _Market anew and matches on Item or Upgrade alone. First throws
        /// InvalidOperationException if no panel matches.
        /// </summary>
        MarketplacePanelScript MinerMarket => _Market.First(m => m.Item == MarketplaceItems.Miner);
        MarketplacePanelScript MinerUpgrade => _Market.First(m => m.Upgrade == MarketplaceUpgrades.Miner);
        MarketplacePanelScript FreighterMarket => _Market.First(m => m.Item == MarketplaceItems.Freighter);
        MarketplacePanelScript FreighterUpgrade => _Market.First(m => m.Upgrade == MarketplaceUpgrades.Freighter);
        MarketplacePanelScript DefenderMarket => _Market.First(m => m.Item == MarketplaceItems.Defender);
        MarketplacePanelScript DefenderUpgrade => _Market.First(m => m.Upgrade == MarketplaceUpgrades.Defender);
        MarketplacePanelScript HullUpgrade => _Market.First(m => m.Upgrade == MarketplaceUpgrades.Armor);
        MarketplacePanelScript LasersUpgrade => _Market.First(m => m.Upgrade == MarketplaceUpgrades.MiningLaser);

        void Tick()
        {
            GlobalLogic.Instance.Game.Stardate.Tick();
        }

        float _NextFire;
        void AttackEnemy()
        {
            if (GlobalLogic.Instance.Game.ActiveEnemies == 0) return;
            if (_NextFire < Time.time)
            {
                // The cooldown is set before a target is confirmed, so a shot with no valid enemy
                // still waits FireRate seconds. For example, FireRate 0.5 at time 3.0 allows the
                // next shot after 3.5.
                _NextFire = Time.time + GlobalLogic.Instance.Game.Ship.FireRate;
                var id = GlobalLogic.Instance.Game.ClosestEnemy();
                if (id == Guid.Empty) return;
                var target = GlobalLogic.Instance.Game.EnemyById(id);
                if (target == null) return;
                // Each shot deals 10 damage. When TakeDamage returns true, the enemy's
                // CreditReward is added to cash and the enemy is destroyed.
                if (target.TakeDamage(10))
                {
                    GlobalLogic.Instance.Game.Cash += target.CreditReward;
                    target.Destroy();
                }
            }
        }

        float _NextPress;

        /// <summary>
        /// Takes the current Euler rotation and returns it with any turn applied, for Update to
        /// write back. Among each pair of opposing keys the first one checked wins, so W beats S, A
        /// beats D and E beats Q.
        /// </summary>
        Vector3 FreeFlightLogic(Keyboard keyboard, Vector3 rotation)
        {
            // The HUD info text is cleared on every frame of free flight.
            DisplayHUDInfo(string.Empty);
            if (keyboard.wKey.IsPressed())
            {
                AccellerateForward();
            }
            else if (keyboard.sKey.IsPressed())
            {
                AccellerateBackward();
            }
            else
            {
                CoastAfterAccelleration();
            }
            if (keyboard.aKey.IsPressed())
            {
                rotation = RotateCounterclockwise(rotation);
            }
            else if (keyboard.dKey.IsPressed())
            {
                rotation = RotateClockwise(rotation);
            }
            if (keyboard.eKey.IsPressed())
            {
                StrafeLeft();
            }
            else if (keyboard.qKey.IsPressed())
            {
                StrafeRight();
            }
            else
            {
                CoastAfterStrafe();
            }
            // C is read on every frame while held; ChangeCamera's own 0.5 s cooldown limits it to
            // one switch per half second.
            if (keyboard.cKey.isPressed)
            {
                ChangeCamera();
            }

            // The shop keys are read every frame while held; BuyOnce buys again only 0.5 s later.
            if (keyboard.digit1Key.isPressed)
            {
                BuyOnce(MinerMarket);
            }
            if (keyboard.digit2Key.isPressed)
            {
                BuyOnce(MinerUpgrade);
            }
            if (keyboard.digit3Key.isPressed)
            {
                BuyOnce(FreighterMarket);
            }
            if (keyboard.digit4Key.isPressed)
            {
                BuyOnce(FreighterUpgrade);
            }
            if (keyboard.digit5Key.isPressed)
            {
                BuyOnce(DefenderMarket);
            }
            if (keyboard.digit6Key.isPressed)
            {
                BuyOnce(DefenderUpgrade);
            }
            if (keyboard.digit7Key.isPressed)
            {
                BuyOnce(HullUpgrade);
            }
            if (keyboard.digit8Key.isPressed)
            {
                BuyOnce(LasersUpgrade);
            }
            // Shows the saving overlay first, then saves 0.1 s later so the overlay can be drawn
            // before the save runs; once a press, however long the key is held.
            if (keyboard.escapeKey.wasPressedThisFrame)
            {
                Instantiate(SavingGamePrefab, MainCanvas);
                Invoke("DoSave", 0.1f);
            }
            

            // Adds 1 cash on every frame F7 is held, with no cooldown.
            if (keyboard.f7Key.isPressed)
            {
                GlobalLogic.Instance.Game.Cash += 1;
            }


            // Mining needs a target in range and free cargo space. Without that, the closest
            // asteroid is targeted again on every frame.
            if (_TargetAvailable)
            {
                if (keyboard.mKey.isPressed)
                {
                    MineAsteroid();
                }
            }
            else
            {
                TargetClosestAsteroid();
            }
            HUD.TargetAvailable = _TargetAvailable;

            // Unloading at the dock is limited by the star base's own unload timer inside
            // UnloadOres.
            if (_DockAvailable)
            {
                if (keyboard.uKey.isPressed)
                {
                    UnloadOres();
                }
            }
            HUD.DockAvailable = _DockAvailable;
            // Space fires only when the closest enemy is within 1 unit; AttackEnemy applies the
            // fire-rate cooldown.
            if (_EnemyAvailable)
            {
                if (keyboard.spaceKey.isPressed)
                {
                    AttackEnemy();
                }
            }
            HUD.EnemyAvailable = _EnemyAvailable;
            
            return rotation;
        }
        /// <summary>
        /// Runs through Invoke 0.1 s after Escape. The menu scene is loaded only when Save returns
        /// true; otherwise play continues in this scene.
        /// </summary>
        private void DoSave()
        {
            if (GlobalLogic.Instance.Game.Save(false))
            {
                SceneManager.LoadSceneAsync("MenuScene");
            }
        }

        void Update()
        {

            var myrotation = transform.rotation.eulerAngles;
            var currentKeyboard = Keyboard.current;

            // Without a connected keyboard nothing happens this frame, movement included.
            if (currentKeyboard == null) return;

            switch (GlobalLogic.Instance.Game.Ship.Status)
            {
                // A derelict ship gets no input and no movement, so its transform stays where it
                // is.
                case ShipStati.Derelict:
                    return;

                default:
                    myrotation = FreeFlightLogic(currentKeyboard, myrotation);
                    transform.rotation = Quaternion.Euler(myrotation);

                    // Velocity moves the ship along its local up axis and strafe moves it along
                    // its local right, both in units per second. For example, Velocity 3 at 60 fps
                    // moves the ship 0.05 per frame.
                    transform.position += transform.up * GlobalLogic.Instance.Game.Ship.Engine.Velocity * Time.deltaTime;
                    transform.position += transform.right * _Strafe * Time.deltaTime;

                    // Copies x, y and the z angle into the game's ship state; the z position is
                    // not copied.
                    GlobalLogic.Instance.Game.Ship.X = transform.position.x;
                    GlobalLogic.Instance.Game.Ship.Y = transform.position.y;
                    GlobalLogic.Instance.Game.Ship.RotZ = transform.rotation.eulerAngles.z;

                    // Adds 100 cash on every frame F8 is held.
                    if (currentKeyboard.f8Key.isPressed)
                    {
                        GlobalLogic.Instance.Game.Cash += 100;
                    }
                    break;
            }

        }



        void DisplayHUDInfo(string value)
        {
            GlobalLogic.Instance.Game.HUDInfo = value;
        }
        /// <summary>
        /// True only in free flight when the closest enemy lies within 1 unit of the ship, with the
        /// ship's z set to 0 before measuring.
        /// </summary>
        bool _EnemyAvailable
        {
            get
            {
                if (GlobalLogic.Instance.Game.Ship.Status != ShipStati.FreeFlight) return false;
                if (GlobalLogic.Instance.Game.ActiveEnemies == 0) return false;
                var id = GlobalLogic.Instance.Game.ClosestEnemy();
                if (id == Guid.Empty) return false;
                var target = GlobalLogic.Instance.Game.EnemyById(id);
                if (target == null) return false;
                var pos = GlobalLogic.Instance.Game.Ship.Location; pos.z = 0;
                return Vector3.Distance(pos, target.Location) < 1.0f;
            }
        }
        /// <summary>
        /// Treats the dock as sitting at the world origin: docking is possible in free flight
        /// within 1.6 units of it, measured on the ship's x and y.
        /// </summary>
        bool _DockAvailable
        {
            get
            {
                if (GlobalLogic.Instance.Game.Ship.Status != ShipStati.FreeFlight) return false;
                var pos = GlobalLogic.Instance.Game.Ship.Location; pos.z = 0;
                return Vector3.Distance(pos, Vector3.zero) < 1.6f;
            }
        }
        /// <summary>
        /// True when a target exists, the ship's cargo is not full and the target is within 2.6
        /// units. Both z values are zeroed so only x and y count, and the ship's status is not
        /// checked here.
        /// </summary>
        bool _TargetAvailable
        {
            get
            {
                if (GlobalLogic.Instance.Game.TargetAsteroid == null) return false;
                if (GlobalLogic.Instance.Game.Ship.Cargo.IsFull) return false;
                var pos = GlobalLogic.Instance.Game.Ship.Location; pos.z = 0;
                var tar = GlobalLogic.Instance.Game.TargetAsteroid.Location; tar.z = 0;
                return Vector3.Distance(pos, tar) < 2.6f;
            }
        }
        void TargetClosestAsteroid()
        {
            GlobalLogic.Instance.Game.TargetClosestAsteroid();
        }
        /// <summary>
        /// Turns at 20 degrees per second, about 0.33 degrees per frame at 60 fps. RotateClockwise
        /// below does the same with the sign reversed.
        /// </summary>
        Vector3 RotateCounterclockwise(Vector3 rotation)
        {
            rotation.z += 20 * Time.deltaTime;
            return rotation;
        }
        Vector3 RotateClockwise(Vector3 rotation)
        {
            rotation.z -= 20 * Time.deltaTime;
            return rotation;
        }
        void TurnOffThrusters()
        {

        }
        /// <summary>
        /// Adds AccelerationRate to velocity once per frame while the key is held, capped at
        /// MaxForwardSpeed. For example, rate 0.1 and cap 2 reach full speed 20 frames after
        /// starting from rest.
        /// </summary>
        void AccellerateForward()
        {
            Engine1.TurnOn();
            Engine2.TurnOn();
            GlobalLogic.Instance.Game.Ship.Engine.Velocity += GlobalLogic.Instance.Game.Ship.Engine.AccelerationRate;
            if (GlobalLogic.Instance.Game.Ship.Engine.Velocity > GlobalLogic.Instance.Game.Ship.Engine.MaxForwardSpeed)
            {
                GlobalLogic.Instance.Game.Ship.Engine.Velocity = GlobalLogic.Instance.Game.Ship.Engine.MaxForwardSpeed;
            }
        }
        /// <summary>
        /// Turns the forward engines off and lowers velocity by AccelerationRate per frame, down to
        /// minus MaxReverseSpeed. A ship moving forward is therefore braked first and then
        /// reverses.
        /// </summary>
        void AccellerateBackward()
        {
            Engine1.TurnOff();
            Engine2.TurnOff();
            GlobalLogic.Instance.Game.Ship.Engine.Velocity -= GlobalLogic.Instance.Game.Ship.Engine.AccelerationRate;
            if (GlobalLogic.Instance.Game.Ship.Engine.Velocity < -GlobalLogic.Instance.Game.Ship.Engine.MaxReverseSpeed)
            {
                GlobalLogic.Instance.Game.Ship.Engine.Velocity = -GlobalLogic.Instance.Game.Ship.Engine.MaxReverseSpeed;
            }
        }
        /// <summary>
        /// Lowers _Strafe each frame down to minus StrafeSpeed; StrafeLeft below mirrors it upward
        /// to plus StrafeSpeed.
        /// </summary>
        void StrafeRight()
        {
            _Strafe -= GlobalLogic.Instance.Game.Ship.Engine.AccelerationRate;
            if (_Strafe < -GlobalLogic.Instance.Game.Ship.Engine.StrafeSpeed)
            {
                _Strafe = -GlobalLogic.Instance.Game.Ship.Engine.StrafeSpeed;
            }
        }
        void StrafeLeft()
        {
            _Strafe += GlobalLogic.Instance.Game.Ship.Engine.AccelerationRate;
            if (_Strafe > GlobalLogic.Instance.Game.Ship.Engine.StrafeSpeed)
            {
                _Strafe = GlobalLogic.Instance.Game.Ship.Engine.StrafeSpeed;
            }
        }

        /// <summary>
        /// Turns the forward engines off and moves velocity toward zero by a quarter of
        /// AccelerationRate per frame, clamping at zero so it never crosses over. With rate 0.1,
        /// velocity 0.06 becomes 0.035, then 0.01, then 0. At exactly zero the else branch adds
        /// 0.025 and the clamp sets it back to 0.
        /// </summary>
        void CoastAfterAccelleration()
        {
            Engine1.TurnOff();
            Engine2.TurnOff();
            if (GlobalLogic.Instance.Game.Ship.Engine.Velocity > 0)
            {
                GlobalLogic.Instance.Game.Ship.Engine.Velocity -= GlobalLogic.Instance.Game.Ship.Engine.AccelerationRate / 4f;
                if (GlobalLogic.Instance.Game.Ship.Engine.Velocity < 0)
                {
                    GlobalLogic.Instance.Game.Ship.Engine.Velocity = 0;
                }
            }
            else
            {
                GlobalLogic.Instance.Game.Ship.Engine.Velocity += GlobalLogic.Instance.Game.Ship.Engine.AccelerationRate / 4f;
                if (GlobalLogic.Instance.Game.Ship.Engine.Velocity > 0)
                {
                    GlobalLogic.Instance.Game.Ship.Engine.Velocity = 0;
                }
            }
        }
        /// <summary>
        /// Same decay toward zero as CoastAfterAccelleration, applied to _Strafe.
        /// </summary>
        void CoastAfterStrafe()
        {
            if (_Strafe > 0)
            {
                _Strafe -= GlobalLogic.Instance.Game.Ship.Engine.AccelerationRate / 4f;
                if (_Strafe < 0)
                {
                    _Strafe = 0;
                }
            }
            else
            {
                _Strafe += GlobalLogic.Instance.Game.Ship.Engine.AccelerationRate / 4f;
                if (_Strafe > 0)
                {
                    _Strafe = 0;
                }
            }
        }

        /// <summary>
        /// Unloads only after the star base's NextUnload time has passed, and resets that timer
        /// from now first. The same timer also gates taking cargo from miners in MineAsteroid.
        /// </summary>
        public void UnloadOres()
        {
            if (Time.time > GlobalLogic.Instance.Game.StarBase.NextUnload)
            {
                GlobalLogic.Instance.Game.StarBase.ResetUnload(Time.time);
                GlobalLogic.Instance.Game.StarBase.UnloadOre();
            }
        }

        /// <summary>
        /// Expects TargetAsteroid to be set, which FreeFlightLogic ensures by calling this only
        /// when _TargetAvailable is true. A miner working the same asteroid that holds cargo is
        /// emptied into the ship first, and the laser fires only when no such transfer happened.
        /// </summary>
        public void MineAsteroid()
        {
            // Only the first miner found with this target is checked, even if several share it.
            if (GlobalLogic.Instance.Game.Miners.Any(m => m.TargetAsteroidId == GlobalLogic.Instance.Game.TargetAsteroid.Id))
            {
                if (GlobalLogic.Instance.Game.Miners.First(m=>m.TargetAsteroidId == GlobalLogic.Instance.Game.TargetAsteroid.Id).Cargo.TotalHeld > 0)
                {
                    // A full hold ends the whole call, so the laser does not fire either.
                    if (GlobalLogic.Instance.Game.Ship.Cargo.IsFull) return;
                    if (Time.time > GlobalLogic.Instance.Game.StarBase.NextUnload)
                    {
                        GlobalLogic.Instance.Game.StarBase.ResetUnload(Time.time);
                        var result = GlobalLogic.Instance.Game.Miners.First(m => m.TargetAsteroidId == GlobalLogic.Instance.Game.TargetAsteroid.Id).Cargo.Transfer();
                        // A null transfer result falls through to the laser below instead of
                        // returning.
                        if (result != null)
                        {
                            GlobalLogic.Instance.Game.Ship.Cargo.Add(result);
                            return;
                        }
                    }
                }
            }

            // The laser has its own cooldown, reset from now before firing; MiningLaser.Fire only
            // draws the beam for 0.5 s.
            if (Time.time > GlobalLogic.Instance.Game.Ship.MiningLaser.NextFire)
            {
                GlobalLogic.Instance.Game.Ship.MiningLaser.Reset(Time.time);
                MiningLaser.Fire();
                var result = GlobalLogic.Instance.Game.TargetAsteroid.Mine(GlobalLogic.Instance.Game.Ship.MiningLaser.Power, GlobalLogic.Instance.Game.Ship.MiningLaser.CurrentLevel);
                // The mined amount is shown in a popup and added to cargo only when it is above
                // zero.
                if (result.Amount > 0)
                {
                    var up = Instantiate(OreUpPrefab, this.transform);

                    // The popup is parented to the ship and placed one unit along the ship's right
                    // from the ship's local position.
                    var pos = this.transform.localPosition + this.transform.right * 1.0f;
                    up.Initialize(result.OreType, result.Amount, pos);
                    GlobalLogic.Instance.Game.Ship.Cargo.Add(result);
                }
            }
        }

        /// <summary>
        /// Earliest Time.time at which each panel may be bought from again. A panel not in the
        /// dictionary has never been bought through BuyOnce.
        /// </summary>
        readonly Dictionary<MarketplacePanelScript, float> _NextBuy = new Dictionary<MarketplacePanelScript, float>();

        /// <summary>
        /// Buys from a shop panel with a 0.5 s debounce for each panel, as ChangeCamera does,
        /// because the shop keys are read every frame while held.
        /// </summary>
        void BuyOnce(MarketplacePanelScript panel)
        {
            // For example, a buy at time 2.0 stores 2.5, so held-key presses before 2.5 are
            // ignored.
            if (_NextBuy.TryGetValue(panel, out var next) && Time.time < next) return;
            _NextBuy[panel] = Time.time + 0.5f;
            panel.BuyOne();
        }

        /// <summary>
        /// Cycles between two views at most once per 0.5 s. Start sets the index to 0 without
        /// applying view 0, so the first press goes to view 1.
        /// </summary>
        void ChangeCamera()
        {
            if (Time.time < _NextPress) return;
            _NextPress = Time.time + 0.5f;
            _CamIndex++;
            // Wraps 2 back to 0, so the index only ever holds 0 or 1.
            if (_CamIndex > 1) _CamIndex = 0;
            switch (_CamIndex)
            {
                case 0:
                    Camera.main.transform.localPosition = new Vector3(0, -2.72f, -0.78f);
                    Camera.main.transform.rotation = Quaternion.Euler(-75, 0, 0);
                    break;
                case 1:
                    Camera.main.transform.localPosition = new Vector3(0, 0, -10f);
                    Camera.main.transform.rotation = Quaternion.Euler(0, 0, 0);
                    break;
            }
        }
    }
}
