/*
 * Drives a mining unit. Start sets it to Idle and schedules MiningLogic every 1.5 seconds, apart
 * from the per-frame Update. Idle looks for the nearest asteroid and flies toward it. On arrival
 * the status becomes Mining, and each 1.5-second tick adds ore from that asteroid to the miner's
 * cargo. A full cargo moves the unit to Special1, which waits until there is room again. A missing
 * or inactive asteroid sends it back to Idle so it can look for another.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class MinerScript : MonoBehaviour
    {
        private MinerModel _Model;
        public StatusSpriteScript StatusSprite;
        /// <summary>
        /// This is the distance in world units per second, half of FreighterScript's default speed.
        /// </summary>
        public float moveSpeed = .5f;

        public void Initialize(MinerModel model)
        {
            this._Model = model;
        }

        void Start()
        {
            this._Model.Status = FriendlyUnitStatuses.Idle;

            // The method is named by a string, so renaming MiningLogic breaks this call. The first
            // call comes after 1.5 seconds and repeats every 1.5 seconds whatever the status,
            // which is why MiningLogic checks the status itself.
            this.InvokeRepeating("MiningLogic", 1.5f, 1.5f);
        }

        private void IdleLogic()
        {
            // If no asteroid is found and TargetAsteroidId stays empty, the miner stays Idle and
            // searches again next frame.
            this._Model.FindNearestAsteroid();

            if (this._Model.TargetAsteroidId != System.Guid.Empty)
            {
                this._Model.Status = FriendlyUnitStatuses.HeadingTowardsTarget;
            }
        }

        /// <summary>
        /// Special1 is the waiting state for a full cargo. Mining resumes as soon as the cargo has
        /// room, for example after a freighter's Loading step takes ore out with Cargo.Transfer.
        /// </summary>
        private void Special1Logic()
        {
            if (this._Model.Cargo.IsFull) { return; }

            this._Model.Status = FriendlyUnitStatuses.Mining;
        }

        // We de-coupled the mining logic because the Update() runs every frame and this needs to be called
        // every so many seconds

        private void MiningLogic()
        {
            if (this._Model.Status != FriendlyUnitStatuses.Mining) { return; }

            // The asteroid is looked up again on each tick, so an asteroid removed or deactivated
            // between ticks is noticed here.
            AsteroidModel target = GlobalLogic.Instance.Game.AsteroidById(this._Model.TargetAsteroidId);

            // Going back to Idle makes IdleLogic pick a new asteroid on the next frame.
            if (target == null || !target.IsActive)
            {
                this._Model.Status = FriendlyUnitStatuses.Idle;

                return;
            }

            // This check comes before mining, so no ore is taken from the asteroid when it could
            // not be stored.
            if (this._Model.Cargo.IsFull)
            {
                this._Model.Status = FriendlyUnitStatuses.Special1;

                return;
            }

            // The mining laser's power and level come from the game's ship, so every miner mines
            // with the same values.
            OreModel ore = target.Mine(GlobalLogic.Instance.Game.Ship.MiningLaser.Power,
                                       GlobalLogic.Instance.Game.Ship.MiningLaser.CurrentLevel);

            // Results with zero ore are dropped and not added to the cargo.
            if (ore.Amount > 0)
            {
                this._Model.Cargo.Add(ore);
            }
        }

        private void DyingLogic()
        {

        }

        private void TargetLogic()
        {
            // If no asteroid has this id, the miner neither moves nor changes status.
            AsteroidModel target = GlobalLogic.Instance.Game.AsteroidById(this._Model.TargetAsteroidId);

            if (target == null)
            {
                return;
            }

            // WorldBuilderScript places asteroids at z 0.75, so dropping z keeps that offset out
            // of the distance and the heading.
            Vector3 targetPos = new Vector3(target.Location.x, target.Location.y, 0);
            Vector3 objectPos = new Vector3(this.transform.position.x, this.transform.position.y, 0);
            
            // On arrival the status becomes Mining, and the first ore arrives at the next
            // MiningLogic tick, up to 1.5 seconds later.
            if(Vector3.Distance(objectPos, targetPos) < 0.125f)
            {
                this._Model.Status = FriendlyUnitStatuses.Mining;

                return;
            }

            // Calculate direction

            Vector3 direction = targetPos - objectPos;

            // Atan2 gives the heading in degrees; rotating about Z turns transform.right toward
            // the asteroid, and the next lines move along that axis.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            // Set rotation

            this.transform.rotation = Quaternion.Euler(0f, 0f, angle);

            // Move forward

            Vector3 moveVector = this.transform.right * this.moveSpeed * Time.deltaTime;

            // Moves in the x/y plane and keeps z as it is.
            this.transform.position += new Vector3(moveVector.x, moveVector.y, 0f);

            // This keeps the model's location in step with the transform, so code that reads the
            // model sees where the miner is now.
            this._Model.SetLocation(this.transform.position);
        }

        private void HomeLogic()
        {
            // Home is the world origin, and arriving within 0.125 units sets the miner back to
            // Idle.
            Vector3 targetPos = Vector3.zero;
            Vector3 objectPos = new Vector3(this.transform.position.x, this.transform.position.y, 0);

            if (Vector3.Distance(objectPos, targetPos) < 0.125f)
            {
                this._Model.Status = FriendlyUnitStatuses.Idle;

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
            // Set sprites when the status changes.

            if (this._Model.LastStatus != this._Model.Status)
            {
                this.StatusSprite.SetSprites(this._Model.Status);
                this._Model.LastStatus = this._Model.Status;
            }

            // Mining needs no per-frame work because the invoked MiningLogic handles it.
            // Patrolling and every status without a case, such as New or Loading, do nothing.
            switch (this._Model.Status)
            {
                case FriendlyUnitStatuses.Idle:
                    this.IdleLogic();
                    break;
                case FriendlyUnitStatuses.Special1:
                    this.Special1Logic();
                    break;
                case FriendlyUnitStatuses.HeadingTowardsTarget:
                    this.TargetLogic();
                    break;
                case FriendlyUnitStatuses.HeadingTowardsHome:
                    this.HomeLogic();
                    break;
                case FriendlyUnitStatuses.Dying:
                    this.DyingLogic();
                    break;
                default:
                case FriendlyUnitStatuses.Patrolling:
                case FriendlyUnitStatuses.Mining:
                    break;
            }
        }
    }
}
