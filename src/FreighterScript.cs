/*
 * Drives a freighter through a loop. Start chooses HeadingTowardsTarget when a miner is already
 * targeted and Idle otherwise. The freighter flies to its miner, switches to Loading, flies home
 * to the origin when its cargo is full, switches to Unloading, and returns to Idle when its cargo
 * is empty. Update dispatches on the model's status each frame. The two flying states steer the
 * transform in the XY plane and copy the new position back to the model. Loading and Unloading
 * share one timer, so they move ore at most once per _LoadUnloadSpeed seconds.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class FreighterScript : MonoBehaviour
    {
        private FreighterModel _Model;
        public StatusSpriteScript StatusSprite;
        /// <summary>
        /// This holds the Time.time after which the next load or unload step may run. It starts at
        /// zero, so the first step runs at once.
        /// </summary>
        private float _Next;
        /// <summary>
        /// This is the number of seconds between cargo transfers; 0.5 allows at most two transfers
        /// per second.
        /// </summary>
        private float _LoadUnloadSpeed = .5f;
        /// <summary>
        /// This is the distance in world units moved per second along transform.right.
        /// </summary>
        public float moveSpeed = 1.0f;

        public void Initialize(FreighterModel model)
        {
            this._Model = model;
        }

        /// <summary>
        /// Start depends on Initialize having set _Model before the first frame.
        /// </summary>
        private void Start()
        {
            this._Model.Status = FriendlyUnitStatuses.Idle;

            if (this._Model.TargetMinerId != System.Guid.Empty)
            {
                this._Model.Status = FriendlyUnitStatuses.HeadingTowardsTarget;
            }
        }

        private void IdleLogic()
        {
            this._Model.FindNearestMiner();
        }

        private void LoadingLogic()
        {
            // For example, a step that runs at Time.time 3.2 with _Next at 3.0 sets _Next to 3.7.
            if(Time.time > this._Next)
            {
                this._Next = Time.time + this._LoadUnloadSpeed;
                
                // Fullness is checked before pulling ore, so a step that finds the cargo full
                // heads home without transferring anything.
                if (this._Model.Cargo.IsFull)
                {
                    this._Model.Status = FriendlyUnitStatuses.HeadingTowardsHome;

                    return;
                }

                // The ore is pulled from the targeted miner's cargo. A null or zero-amount result
                // is ignored, and the freighter stays in Loading and tries again on the next step.
                OreModel ore = GlobalLogic.Instance.Game.MinerById(this._Model.TargetMinerId).Cargo.Transfer();

                if (ore != null && ore.Amount > 0)
                {
                    this._Model.Cargo.Add(ore);
                }
            }
        }
        private void UnloadingLogic()
        {
            if (Time.time > this._Next)
            {
                this._Next = Time.time + this._LoadUnloadSpeed;

                // Both an empty cargo and a null transfer end unloading and set the status back to
                // Idle.
                if (this._Model.Cargo.IsEmpty)
                {
                    this._Model.Status = FriendlyUnitStatuses.Idle;

                    return;
                }

                OreModel ore = this._Model.Cargo.Transfer();

                if (ore == null)
                {
                    this._Model.Status = FriendlyUnitStatuses.Idle;

                    return;
                }

                // Each timed step hands one OreModel from the freighter's cargo to the starbase.
                GlobalLogic.Instance.Game.StarBase.UnloadOre(ore);
            }
        }


        private void DyingLogic()
        {

        }

        private void TargetLogic()
        {
            // If no miner has TargetMinerId, the freighter neither moves nor changes status.
            MinerModel target = GlobalLogic.Instance.Game.MinerById(this._Model.TargetMinerId);

            if (target == null)
            {
                return;
            }

            // Setting z to zero makes the distance and the heading depend only on x and y.
            Vector3 targetPos = new Vector3(target.Location.x, target.Location.y, 0);
            Vector3 objectPos = new Vector3(this.transform.position.x, this.transform.position.y, 0);

            // Arrival within 0.125 units starts Loading, and LoadingLogic runs from the next
            // frame.
            if (Vector3.Distance(objectPos, targetPos) < 0.125f)
            {
                this._Model.Status = FriendlyUnitStatuses.Loading;

                return;
            }

            // Calculate direction

            Vector3 direction = targetPos - objectPos;

            // Atan2 gives the heading in degrees, so rotating about Z turns transform.right toward
            // the target; for example, a direction of (0, 1) gives 90.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            // Set rotation

            this.transform.rotation = Quaternion.Euler(0f, 0f, angle);

            // Move forward

            Vector3 moveVector = this.transform.right * this.moveSpeed * Time.deltaTime;

            // Moves in the x/y plane and keeps z as it is.
            this.transform.position += new Vector3(moveVector.x, moveVector.y, 0f);

            // This keeps the model's location in step with the transform, so code that reads the
            // model sees where the freighter is now.
            this._Model.SetLocation(this.transform.position);
        }

        private void HomeLogic()
        {
            // Home is the world origin; arriving there switches the freighter to Unloading.
            Vector3 targetPos = Vector3.zero;
            Vector3 objectPos = new Vector3(this.transform.position.x, this.transform.position.y, 0);

            if (Vector3.Distance(objectPos, targetPos) < 0.125f)
            {
                this._Model.Status = FriendlyUnitStatuses.Unloading;

                return;
            }

            // Calculate direction

            Vector3 direction = targetPos - objectPos;

            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            // Set rotation

            this.transform.rotation = Quaternion.Euler(0f, 0f, angle);

            // Move forward

            Vector3 moveVector = this.transform.right * this.moveSpeed * Time.deltaTime;

            this.transform.position += new Vector3(moveVector.x, moveVector.y, 0f);

            this._Model.SetLocation(this.transform.position);
        }

        void Update()
        {
            // A changed status reaches the sprite once, which restarts its animation.
            if (this._Model.LastStatus != this._Model.Status)
            {
                this.StatusSprite.SetSprites(this._Model.Status);
                this._Model.LastStatus = this._Model.Status;
            }

            // Patrolling, Mining and Attacking do nothing here; so do New, Special1 and Repairing,
            // through the default label.
            switch (this._Model.Status)
            {
                case FriendlyUnitStatuses.Idle:
                    this.IdleLogic();
                    break;
                case FriendlyUnitStatuses.Loading:
                    this.LoadingLogic();
                    break;
                case FriendlyUnitStatuses.HeadingTowardsTarget:
                    this.TargetLogic();
                    break;
                case FriendlyUnitStatuses.HeadingTowardsHome:
                    this.HomeLogic();
                    break;
                case FriendlyUnitStatuses.Unloading:
                    this.UnloadingLogic();
                    break;
                case FriendlyUnitStatuses.Dying:
                    this.DyingLogic();
                    break;
                default:
                case FriendlyUnitStatuses.Patrolling:
                case FriendlyUnitStatuses.Mining:
                case FriendlyUnitStatuses.Attacking:
                    break;
            }
        }
    }
}
