/*
 * Runs one enemy wave from a lair: once the lair model is active, a repeating tick queues units in
 * steps, and each unit appears after a random delay at the spawner's position. The wave has as
 * many steps as the current stardate day. Each step always queues a minion and adds heavier types
 * on multiples of 5 through 25. Each new enemy model is added to the game's enemy list. Initialize
 * must run before Start or Update, because both read the lair model.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class EnemySpawnerScript : MonoBehaviour
    {
        public EnemyScript BossPrefab;
        public EnemyScript CarrierPrefab;
        public EnemyScript MinionPrefab;
        public EnemyScript SoldierPrefab;
        public EnemyScript SpyPrefab;
        public EnemyScript TankPrefab;
        public DestroyOverTimeScript WaveAnnouncementPrefab;

        /// <summary>
        /// Found by type in Start and used only as the parent for the wave announcement.
        /// </summary>
        private MainCanvasScript _MainCanvas;
        /// <summary>
        /// Lair state shared with the rest of the game; SpawnIndex and IsSpawning live here, so a
        /// saved wave resumes where it stopped.
        /// </summary>
        private EnemyLairModel _Model;
        /// <summary>
        /// Local guard, separate from the model's IsSpawning flag, so Start and Update together
        /// start the repeating tick only once.
        /// </summary>
        private bool _IsSpawning;

        /// <summary>
        /// Number of steps in the wave, taken from the stardate day when spawning starts.
        /// </summary>
        private int _Amount;
        /// <summary>
        /// Level given to every enemy model this wave creates: the stardate year minus 3288, read
        /// once when spawning starts.
        /// </summary>
        private int _Level;
        private bool _Working;
        /// <summary>
        /// Count of delayed Spawn* calls queued by the current step that have not yet run.
        /// </summary>
        private int _Pending;


        private void Start()
        {
            // The canvas is looked up first, so a resumed wave at SpawnIndex 0 can announce itself.
            _MainCanvas = FindFirstObjectByType<MainCanvasScript>();

            // A lair saved mid-wave resumes at its stored SpawnIndex instead of waiting for
            // Update.
            if (_Model.IsSpawning)
            {
                Spawn();
            }
        }

        /// <summary>
        /// Stores the lair model; the spawner reads and advances the model's fields directly.
        /// </summary>
        public void Initialize(EnemyLairModel model)
        {
            _Model = model;

            _IsSpawning = false;
        }

        private void Spawn()
        {
            // Start and Update can both reach this method, so the second call returns here.
            if (_IsSpawning)
            {
                return;
            }
            _IsSpawning = true;

            //  Show Intro Message
            if (_Model.SpawnIndex == 0)
            {
                // Only a wave starting from step 0 is announced; a resumed wave starts silently.
                Instantiate(WaveAnnouncementPrefab, _MainCanvas.transform);
            }
            // Day and Year are read once, so a day change during the wave does not change its size
            // or level.
            _Amount = GlobalLogic.Instance.Game.Stardate.Day;
            _Level = GlobalLogic.Instance.Game.Stardate.Year - 3288;

            // Ticks every 0.1 seconds; most ticks return early while a step's delayed spawns are
            // still pending.
            InvokeRepeating("DoSpawn", 0.1f, 0.1f);
        }

        /// <summary>
        /// _Working stays true until the step's last delayed Spawn* call clears it, so only one
        /// step is in flight at a time. This pacing comes from the random delays, not from the 0.1
        /// second repeat.
        /// </summary>
        private void DoSpawn()
        {
            if (_Working)
            {
                return;
            }
            _Working = true;


            // Example: at SpawnIndex 30, the step queues a minion, a spy (30 % 5), a soldier (30 %
            // 10) and a tank (30 % 15), making _Pending 4. At 60, every check except 25 matches,
            // so the step also queues a carrier. Step 0 skips all the extra checks and queues only
            // a minion.
            if (_Model.SpawnIndex < _Amount)
            {
                SpawnUnit(EnemyTypes.Minion);
                if (_Model.SpawnIndex > 0)
                {
                    if (_Model.SpawnIndex % 5 == 0)
                    {
                        SpawnUnit(EnemyTypes.Spy);
                    }
                    if (_Model.SpawnIndex % 10 == 0)
                    {
                        SpawnUnit(EnemyTypes.Soldier);
                    }
                    if (_Model.SpawnIndex % 15 == 0)
                    {
                        SpawnUnit(EnemyTypes.Tank);
                    }
                    if (_Model.SpawnIndex % 20 == 0)
                    {
                        SpawnUnit(EnemyTypes.Carrier);
                    }
                    if (_Model.SpawnIndex % 25 == 0)
                    {
                        SpawnUnit(EnemyTypes.Boss);
                    }
                }
            }
            else
            {
                // The wave ends when SpawnIndex reaches _Amount, so a day of 0 ends it on the
                // first tick.
                CancelInvoke("DoSpawn");
                _IsSpawning = false;
            }
        }


        private void SpawnUnit(EnemyTypes type)
        {
            // Counted before the Invoke, so every queued unit of the step is included before any
            // of them can run.
            _Pending++;
            switch (type)
            {
                case EnemyTypes.Boss:
                    // Each type has its own random delay range in seconds; the float overload of
                    // Random.Range may return either end of the range.
                    Invoke("SpawnBoss", Random.Range(0.1f, 5.0f));
                    break;
                case EnemyTypes.Carrier:
                    Invoke("SpawnCarrier", Random.Range(0.1f, 3.0f));
                    break;
                case EnemyTypes.Minion:
                    Invoke("SpawnMinion", Random.Range(0.1f, 1.0f));
                    break;
                case EnemyTypes.Soldier:
                    Invoke("SpawnSoldier", Random.Range(0.1f, 2.0f));
                    break;
                case EnemyTypes.Spy:
                    Invoke("SpawnSpy", Random.Range(0.1f, 0.5f));
                    break;
                case EnemyTypes.Tank:
                    // Tanks are the only type with a minimum delay above 0.1 seconds.
                    Invoke("SpawnTank", Random.Range(1.0f, 5.0f));
                    break;
            }
        }

        /// <summary>
        /// The last Spawn* call of a step adds to SpawnIndex and clears _Working, so a step that
        /// queued several units moves the index forward by one.
        /// </summary>
        private void SpawnBoss()
        {
            // The model takes the spawner's current position and the wave's level, and the new
            // object starts with no rotation.
            var enemyModel = new EnemyModel(EnemyTypes.Boss, transform.position, _Level);
            var newEnemy = Instantiate(BossPrefab, transform.position, Quaternion.identity);
            newEnemy.Initialize(enemyModel);
            // Adding the model to the game's list lets the enemy be saved and placed again later
            // by EnemyUnitPlacementScript.
            GlobalLogic.Instance.Game.Enemies.Add(enemyModel);
            if (--_Pending > 0) return;
            _Model.SpawnIndex++;
            _Working = false;
        }

        /// <summary>
        /// Same sequence as SpawnBoss, with the carrier prefab.
        /// </summary>
        private void SpawnCarrier()
        {
            var enemyModel = new EnemyModel(EnemyTypes.Carrier, transform.position, _Level);
            var newEnemy = Instantiate(CarrierPrefab, transform.position, Quaternion.identity);
            newEnemy.Initialize(enemyModel);
            GlobalLogic.Instance.Game.Enemies.Add(enemyModel);
            if (--_Pending > 0) return;
            _Model.SpawnIndex++;
            _Working = false;
        }

        /// <summary>
        /// Same sequence as SpawnBoss, with the minion prefab.
        /// </summary>
        private void SpawnMinion()
        {
            var enemyModel = new EnemyModel(EnemyTypes.Minion, transform.position, _Level);
            var newEnemy = Instantiate(MinionPrefab, transform.position, Quaternion.identity);
            newEnemy.Initialize(enemyModel);
            GlobalLogic.Instance.Game.Enemies.Add(enemyModel);
            if (--_Pending > 0) return;
            _Model.SpawnIndex++;
            _Working = false;
        }

        /// <summary>
        /// Same sequence as SpawnBoss, with the soldier prefab.
        /// </summary>
        private void SpawnSoldier()
        {
            var enemyModel = new EnemyModel(EnemyTypes.Soldier, transform.position, _Level);
            var newEnemy = Instantiate(SoldierPrefab, transform.position, Quaternion.identity);
            newEnemy.Initialize(enemyModel);
            GlobalLogic.Instance.Game.Enemies.Add(enemyModel);
            if (--_Pending > 0) return;
            _Model.SpawnIndex++;
            _Working = false;
        }

        /// <summary>
        /// Same sequence as SpawnBoss, with the spy prefab.
        /// </summary>
        private void SpawnSpy()
        {
            var enemyModel = new EnemyModel(EnemyTypes.Spy, transform.position, _Level);
            var newEnemy = Instantiate(SpyPrefab, transform.position, Quaternion.identity);
            newEnemy.Initialize(enemyModel);
            GlobalLogic.Instance.Game.Enemies.Add(enemyModel);
            if (--_Pending > 0) return;
            _Model.SpawnIndex++;
            _Working = false;
        }

        /// <summary>
        /// Same sequence as SpawnBoss, with the tank prefab.
        /// </summary>
        private void SpawnTank()
        {
            var enemyModel = new EnemyModel(EnemyTypes.Tank, transform.position, _Level);
            var newEnemy = Instantiate(TankPrefab, transform.position, Quaternion.identity);
            newEnemy.Initialize(enemyModel);
            GlobalLogic.Instance.Game.Enemies.Add(enemyModel);
            if (--_Pending > 0) return;
            _Model.SpawnIndex++;
            _Working = false;
        }

        private void Update()
        {
            if (!_Model.IsActive)
            {
                return;
            }

            // Setting the model flag first means later frames skip this block, and the flag is
            // saved with the lair.
            if (_Model.IsSpawning == false)
            {
                _Model.IsSpawning = true;
                Spawn();
            }
        }
    }
}
