/*
 * Rebuilds enemy objects from the enemy models present when the scene starts. It places one model
 * every 0.1 seconds until the list is used up. Each enemy is created from the prefab matching its
 * type, at the model's saved location and rotation, and is bound to its model.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class EnemyUnitPlacementScript : MonoBehaviour
    {
        public EnemyScript MinionPrefab;
        public EnemyScript SpyPrefab;
        public EnemyScript SoldierPrefab;
        public EnemyScript CarrierPrefab;
        public EnemyScript BossPrefab;
        public EnemyScript TankPrefab;

        /// <summary>
        /// Guards PlaceUnit against running again before the current call ends.
        /// </summary>
        private bool _Placing;
        /// <summary>
        /// Position in _Saved of the next model to place.
        /// </summary>
        private int _Index;
        private EnemyModel[] _Saved;

        private void Start()
        {
            _Index = 0;
            // The enemies saved at Start; those added later are placed by what spawns them.
            _Saved = GlobalLogic.Instance.Game.Enemies.ToArray();
            InvokeRepeating("PlaceUnit", 0.1f, 0.1f);
        }

        private void PlaceUnit()
        {
            if (_Placing)
            {
                return;
            }
            _Placing = true;

            // Once _Index passes the end of the saved list, the repeat is cancelled. An empty list
            // cancels on the first call.
            if (_Saved.Length > _Index)
            {
                var model = _Saved[_Index];
                // A model whose type matches none of these branches is skipped, but _Index still
                // advances past it.
                if (model.Type == EnemyTypes.Boss)
                {
                    var enemy = Instantiate(BossPrefab, model.Location, model.Rotation);
                    enemy.Initialize(model);
                }
                else if (model.Type == EnemyTypes.Carrier)
                {
                    var enemy = Instantiate(CarrierPrefab, model.Location, model.Rotation);
                    enemy.Initialize(model);
                }
                else if (model.Type == EnemyTypes.Soldier)
                {
                    var enemy = Instantiate(SoldierPrefab, model.Location, model.Rotation);
                    enemy.Initialize(model);
                }
                else if (model.Type == EnemyTypes.Spy)
                {
                    var enemy = Instantiate(SpyPrefab, model.Location, model.Rotation);
                    enemy.Initialize(model);
                }
                else if (model.Type == EnemyTypes.Minion)
                {
                    var enemy = Instantiate(MinionPrefab, model.Location, model.Rotation);
                    enemy.Initialize(model);
                }
                else if (model.Type == EnemyTypes.Tank)
                {
                    var enemy = Instantiate(TankPrefab, model.Location, model.Rotation);
                    enemy.Initialize(model);
                }

            }
            else
            {
                CancelInvoke("PlaceUnit");
            }
            // This still advances after the cancel; PlaceUnit does not run again, so the extra
            // step is not used.
            _Index++;

            _Placing = false;
        }

        private void Update()
        {

        }
    }
}
