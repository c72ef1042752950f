using UnityEngine;

namespace ZentaVia.Games.Belter
{
    /// <summary>
    /// Flies a fighter to the nearest enemy and shoots it at the fighter's fire rate until it is
    /// gone.
    /// </summary>
    public class DefenderScript : MonoBehaviour
    {
        private DefenderModel _Model;
        public StatusSpriteScript StatusSprite;
        public float moveSpeed = 1.0f;
        /// <summary>
        /// The earliest time the next shot may be fired.
        /// </summary>
        private float _NextFire;

        /// <summary>
        /// Moves the model off New at once, so GameLogicScript does not build it again next frame.
        /// </summary>
        public void Initialize(DefenderModel model)
        {
            this._Model = model;
            this._Model.Status = FriendlyUnitStatuses.Idle;
        }

        private void IdleLogic()
        {
            // Switches to HeadingTowardsTarget only when an enemy is found.
            this._Model.FindNearestEnemy();
        }

        private void TargetLogic()
        {
            EnemyModel target = GlobalLogic.Instance.Game.EnemyById(this._Model.TargetEnemyId);

            if (target == null)
            {
                this._Model.Status = FriendlyUnitStatuses.Idle;

                return;
            }

            Vector3 targetPos = new Vector3(target.Location.x, target.Location.y, 0);
            Vector3 objectPos = new Vector3(this.transform.position.x, this.transform.position.y, 0);

            // 1 world unit is the attack range, as for the player's ship.
            if (Vector3.Distance(objectPos, targetPos) < 1f)
            {
                this._Model.Status = FriendlyUnitStatuses.Attacking;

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

        private void AttackingLogic()
        {
            EnemyModel target = GlobalLogic.Instance.Game.EnemyById(this._Model.TargetEnemyId);

            if (target == null)
            {
                this._Model.Status = FriendlyUnitStatuses.Idle;

                return;
            }

            Vector3 targetPos = new Vector3(target.Location.x, target.Location.y, 0);
            Vector3 objectPos = new Vector3(this.transform.position.x, this.transform.position.y, 0);

            if (Vector3.Distance(objectPos, targetPos) > 1f)
            {
                this._Model.Status = FriendlyUnitStatuses.HeadingTowardsTarget;

                return;
            }

            // A hit deals 10 damage, as the ship's own attack does, and a kill pays the reward.
            if (Time.time > this._NextFire)
            {
                this._NextFire = Time.time + this._Model.FireRate;
                if (target.TakeDamage(10))
                {
                    GlobalLogic.Instance.Game.Cash += target.CreditReward;
                    target.Destroy();
                }
            }
        }

        private void DyingLogic()
        {

        }

        void Update()
        {
            // Set sprites when the status changes.

            if (this._Model.LastStatus != this._Model.Status)
            {
                this.StatusSprite.SetSprites(this._Model.Status);
                this._Model.LastStatus = this._Model.Status;
            }

            switch (this._Model.Status)
            {
                case FriendlyUnitStatuses.Idle:
                    this.IdleLogic();
                    break;
                case FriendlyUnitStatuses.HeadingTowardsTarget:
                    this.TargetLogic();
                    break;
                case FriendlyUnitStatuses.Attacking:
                    this.AttackingLogic();
                    break;
                case FriendlyUnitStatuses.Dying:
                    this.DyingLogic();
                    break;
                default:
                    break;
            }
        }
    }
}
