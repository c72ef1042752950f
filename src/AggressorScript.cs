/*
 * Drives an aggressor unit from an AggressorModel. Initialize must supply the model before Start
 * runs, and Start sets the model to Idle. Each frame, Update passes a changed status to the
 * StatusSprite once and records it in LastStatus. The arrival checks in TargetLogic and HomeLogic
 * change the status when the model comes within 0.125 units of its enemy target or of the origin.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class AggressorScript : MonoBehaviour
    {
        private AggressorModel _Model;
        public StatusSpriteScript StatusSprite;

        /// <summary>
        /// Start and Update read _Model without a null check, so this call must come before the
        /// first frame.
        /// </summary>
        public void Initialize(AggressorModel model)
        {
            this._Model = model;
        }

        void Start()
        {
            this._Model.Status = FriendlyUnitStatuses.Idle;
        }

        private void IdleLogic()
        {
            this._Model.FindNearestLair();
        }

        private void AttackingLogic()
        {

        }

        private void DyingLogic()
        {

        }

        private void TargetLogic()
        {
            // The enemy is looked up by TargetLairId; if no enemy has that id, the method returns
            // and the status stays unchanged.
            EnemyModel target = GlobalLogic.Instance.Game.EnemyById(this._Model.TargetLairId);

            if (target == null)
            {
                return;
            }

            // This is a full 3D distance between the two model locations, so a difference in z
            // also counts against the 0.125 radius.
            if (Vector3.Distance(this._Model.Location, target.Location) < 0.125f)
            {
                this._Model.Status = FriendlyUnitStatuses.Mining;

                return;
            }
        }

        private void HomeLogic()
        {
            // Home is the world origin; arriving within 0.125 units sets the status back to Idle.
            if (Vector3.Distance(this._Model.Location, Vector3.zero) < 0.125f)
            {
                this._Model.Status = FriendlyUnitStatuses.Idle;

                return;
            }
        }

        void Update()
        {
            // SetSprites resets the sprite animation, so it is called once per change and not
            // every frame.
            if (this._Model.LastStatus != this._Model.Status)
            {
                this.StatusSprite.SetSprites(this._Model.Status);
                this._Model.LastStatus = this._Model.Status;
            }

            switch (this._Model.Status)
            {
                default:
                case FriendlyUnitStatuses.Idle:
                    break;
                case FriendlyUnitStatuses.Patrolling:
                    break;
                case FriendlyUnitStatuses.Mining:
                    break;
                case FriendlyUnitStatuses.HeadingTowardsTarget:
                    break;
                case FriendlyUnitStatuses.HeadingTowardsHome:
                    break;
                case FriendlyUnitStatuses.Dying:
                    break;
                case FriendlyUnitStatuses.Attacking:
                    break;
            }
        }
    }
}
