/*
 * Recreates the friendly miners, freighters and defenders stored in the game model, one tick every
 * 0.1 seconds. Each tick places the entry at _Index from each of the three lists that is long
 * enough. The repeat stops on the first tick where no list has an entry at that index. Example:
 * with 3 miners, 1 freighter and no defenders, tick 0 places a miner and a freighter, ticks 1 and
 * 2 place miners, and tick 3 finds nothing and cancels.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class FriendlyUnitPlacementScript : MonoBehaviour
    {
        public MinerScript MinerPrefab;
        public FreighterScript FreighterPrefab;
        public DefenderScript DefenderPrefab;

        private int _Index;
        private bool _Placing;

        private void Start()
        {
            _Index = 0;
            InvokeRepeating("PlaceUnit", 0.1f, 0.1f);
        }

        private void PlaceUnit()
        {
            if (_Placing)
            {
                return;
            }
            _Placing = true;

            // Counts the units placed this tick; zero means every list is used up.
            var found = 0;
            if (GlobalLogic.Instance.Game.Miners.Count > _Index)
            {
                found += PlaceMiner();
            }
            if (GlobalLogic.Instance.Game.Freighters.Count > _Index)
            {
                found += PlaceFreighter();
            }
            if (GlobalLogic.Instance.Game.Defenders.Count > _Index)
            {
                found += PlaceDefender();
            }
            if (found == 0)
            {
                CancelInvoke("PlaceUnit");
            }
            _Index++;

            _Placing = false;
        }

        /// <summary>
        /// Returns 1, so the caller can add up how many lists still had an entry at _Index.
        /// </summary>
        private int PlaceMiner()
        {
            var model = GlobalLogic.Instance.Game.Miners[_Index];
            var miner = Instantiate(MinerPrefab, model.Location, model.Rotation);
            miner.Initialize(model);
            return 1;
        }

        private int PlaceFreighter()
        {
            var model = GlobalLogic.Instance.Game.Freighters[_Index];
            var freighter = Instantiate(FreighterPrefab, model.Location, model.Rotation);
            freighter.Initialize(model);
            return 1;
        }

        private int PlaceDefender()
        {
            var model = GlobalLogic.Instance.Game.Defenders[_Index];
            var def = Instantiate(DefenderPrefab, model.Location, model.Rotation);
            def.Initialize(model);
            return 1;
        }

        private void Update()
        {
        }
    }
}
