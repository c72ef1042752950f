/*
 * Drives the game scene. A 1-second tick advances the stardate and asks the game to spawn enemies
 * when it allows, and a 10-second tick saves the game. Each frame, Update shows or removes the
 * target panel to match whether an asteroid is targeted. It also creates scene objects for
 * friendly models whose status is New, at most one per frame, choosing defenders first, then
 * freighters, then miners. The spacedock panel methods open and close a dialog and switch the
 * cursor's visibility with it.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class GameLogicScript : MonoBehaviour
    {
        public GameObject TargetPanelPrefab;
        public Transform CenterPanel;
        public Transform DialogPanel;

        public SpacedockPanelScript SpacedockPanelPrefab;
        /// <summary>
        /// The open spacedock dialog, if any; opening a new one destroys this one first.
        /// </summary>
        private SpacedockPanelScript _SpacedockPanel;

        private GameObject _TargetPanel;

        public DefenderScript DefenderPrefab;
        /// <summary>
        /// Scene objects created here; each list is built on first use.
        /// </summary>
        private List<DefenderScript> _Defenders;
        public FreighterScript FreighterPrefab;
        private List<FreighterScript> _Freighters;
        public MinerScript MinerPrefab;
        private List<MinerScript> _Miners;
        /// <summary>
        /// Guard shared by the three Create methods; it is set and cleared within one call.
        /// </summary>
        private bool _Building;

        private void Start()
        {
            // The first save comes 10 seconds after start, and the first game tick 1 second after
            // start.
            InvokeRepeating("SaveTick", 10, 10);
            InvokeRepeating("GameTick", 1, 1);
        }


        private void GameTick()
        {
            GlobalLogic.Instance.Game.Stardate.Tick();
            if (GlobalLogic.Instance.Game.Stardate.CanSpawn)
            {
                GlobalLogic.Instance.Game.SpawnEnemies();
            }
            else
            {
                // On ticks where spawning is not allowed, the current day is recorded as LastDay.
                if (GlobalLogic.Instance.Game.Stardate.LastDay != GlobalLogic.Instance.Game.Stardate.Day)
                {
                    GlobalLogic.Instance.Game.Stardate.LastDay = GlobalLogic.Instance.Game.Stardate.Day;
                }
            }
        }

        private void SaveTick()
        {
            GlobalLogic.Instance.Game.Save(true);
        }

        private void Update()
        {
            //  Create the Target Panel
            if (GlobalLogic.Instance.Game.TargetAsteroid != null)
            {
                if (_TargetPanel == null)
                {
                    _TargetPanel = Instantiate(TargetPanelPrefab, Vector3.zero, Quaternion.identity, CenterPanel);
                }
            }
            else
            {
                // Unity's null check treats a destroyed object as null, so a later target creates
                // a fresh panel.
                if (_TargetPanel != null)
                {
                    Destroy(_TargetPanel.gameObject);
                }
            }

            // Any and First use the same test, so First always finds a match and never throws
            // here.
            if (GlobalLogic.Instance.Game.Defenders.Any(d => d.Status == FriendlyUnitStatuses.New))
            {
                CreateDefender(GlobalLogic.Instance.Game.Defenders.First(d => d.Status == FriendlyUnitStatuses.New));
            }
            else if (GlobalLogic.Instance.Game.Freighters.Any(f => f.Status == FriendlyUnitStatuses.New))
            {
                CreateFreighter(GlobalLogic.Instance.Game.Freighters.First(f => f.Status == FriendlyUnitStatuses.New));
            }
            else if (GlobalLogic.Instance.Game.Miners.Any(m => m.Status == FriendlyUnitStatuses.New))
            {
                CreateMiner(GlobalLogic.Instance.Game.Miners.First(m => m.Status == FriendlyUnitStatuses.New));
            }
        }

        private void CreateDefender(DefenderModel model)
        {
            if (_Building)
            {
                return;
            }
            _Building = true;

            // Created at the origin with no rotation; the model is passed in right after
            // Instantiate.
            var defender = Instantiate(DefenderPrefab, Vector3.zero, Quaternion.identity);
            defender.Initialize(model);
            if (_Defenders == null)
            {
                _Defenders = new List<DefenderScript>();
            }
            _Defenders.Add(defender);
            _Building = false;
        }

        private void CreateFreighter(FreighterModel model)
        {
            if (_Building)
            {
                return;
            }
            _Building = true;

            var freighter = Instantiate(FreighterPrefab, Vector3.zero, Quaternion.identity);
            freighter.Initialize(model);
            if (_Freighters == null)
            {
                _Freighters = new List<FreighterScript>();
            }
            _Freighters.Add(freighter);
            _Building = false;
        }

        private void CreateMiner(MinerModel model)
        {
            if (_Building)
            {
                return;
            }
            _Building = true;

            var miner = Instantiate(MinerPrefab, Vector3.zero, Quaternion.identity);
            miner.Initialize(model);
            if (_Miners == null)
            {
                _Miners = new List<MinerScript>();
            }
            _Miners.Add(miner);
            _Building = false;
        }

        /// <summary>
        /// The dialog is parented to DialogPanel, and the cursor stays visible until
        /// HideSpacedockPanel runs.
        /// </summary>
        public void DisplaySpacedockPanel()
        {
            if (_SpacedockPanel != null)
            {
                Destroy(_SpacedockPanel.gameObject);
            }

            _SpacedockPanel = Instantiate(SpacedockPanelPrefab, DialogPanel);
            Cursor.visible = true;
        }

        public void HideSpacedockPanel()
        {
            Cursor.visible = false;
            if (_SpacedockPanel != null)
            {
                Destroy(_SpacedockPanel.gameObject);
            }
        }
    }
}
