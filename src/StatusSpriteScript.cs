/*
 * Animates a unit's status icon. Unit scripts call SetSprites when their status changes, which
 * stores the status and resets the frame index. Tick runs once per second, advances the index,
 * wraps it at the length of the sprite list for that status, and assigns the sprite. LateUpdate
 * turns the icon to match the camera's facing every frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class StatusSpriteScript : MonoBehaviour
    {
        public List<Sprite> IdleSprites;
        public List<Sprite> MovingToTargetSprites;
        public List<Sprite> MovingToHomeSprites;
        public List<Sprite> MainActionSprites;
        public SpriteRenderer Renderer;
        public Sprite Special1;
        private int _SpriteIndex;
        private Camera _Camera;
        private FriendlyUnitStatuses _Status;


        /// <summary>
        /// This gives the length of the sprite list that Tick indexes for the current status, so
        /// both switches must map statuses the same way. Special1 has a single sprite, so it
        /// returns 1 and the index always wraps to 0.
        /// </summary>
        private int _MaxSpriteIndex
        {
            get
            {
                switch (this._Status)
                {
                    case FriendlyUnitStatuses.New:
                    case FriendlyUnitStatuses.Idle:
                        return this.IdleSprites.Count;
                    case FriendlyUnitStatuses.HeadingTowardsHome:
                        return this.MovingToHomeSprites.Count;
                    case FriendlyUnitStatuses.HeadingTowardsTarget:
                        return this.MovingToTargetSprites.Count;
                    case FriendlyUnitStatuses.Special1:
                        return 1;
                    default:
                        return this.MainActionSprites.Count;
                }
            }
        }

        void Start()
        {
            // This takes the first Camera found in the scene; LateUpdate then reads it every
            // frame.
            this._Camera = FindFirstObjectByType<Camera>();
            this.InvokeRepeating("Tick", 1.0f, 1.0f);
        }

        void LateUpdate()
        {
            // Copying the camera's forward direction keeps the sprite facing the camera.
            this.transform.forward = this._Camera.transform.forward;
        }

        private void Tick()
        {
            // The index is advanced before the sprite is drawn. With three idle sprites, the ticks
            // after a reset show 1, 2, 0, 1; with one sprite, 1 reaches the count and wraps to 0.
            this._SpriteIndex++;

            if (this._SpriteIndex >= this._MaxSpriteIndex)
            {
                this._SpriteIndex = 0;
            }

            switch (this._Status)
            {
                case FriendlyUnitStatuses.New:
                case FriendlyUnitStatuses.Idle:
                    this.Renderer.sprite = this.IdleSprites[this._SpriteIndex];
                    break;
                case FriendlyUnitStatuses.HeadingTowardsHome:
                    this.Renderer.sprite = this.MovingToHomeSprites[this._SpriteIndex];
                    break;
                case FriendlyUnitStatuses.HeadingTowardsTarget:
                    this.Renderer.sprite = this.MovingToTargetSprites[this._SpriteIndex];
                    break;
                case FriendlyUnitStatuses.Special1:
                    this.Renderer.sprite = this.Special1;
                    break;
                default:
                    this.Renderer.sprite = this.MainActionSprites[this._SpriteIndex];
                    break;
            }
        }

        /// <summary>
        /// The new status only shows at the next Tick, up to one second later.
        /// </summary>
        public void SetSprites(FriendlyUnitStatuses status)
        {
            this._Status = status;
            this._SpriteIndex = 0;
        }

        void Update()
        {
        }
    }
}
