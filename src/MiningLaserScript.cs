using UnityEngine;

namespace ZentaVia.Games.Belter
{
    /// <summary>
    /// Draws the laser beam as a two-point line from the ship to the current target asteroid.
    /// </summary>
    public class MiningLaserScript : MonoBehaviour
    {
        private LineRenderer _Line;
        private Vector3 _Start;
        private Vector3 _End;

        void Start()
        {
            _Line = GetComponent<LineRenderer>();
        }

        public void Fire()
        {
            if (GlobalLogic.Instance.Game.TargetAsteroid == null) return;
            var target = GlobalLogic.Instance.Game.TargetAsteroid;
            _End = new(target.X, target.Y, target.Z);
            _Start = transform.position;

            _Line.SetPosition(0, _Start);
            _Line.SetPosition(1, _End);

            // The beam stays visible for half a second before TurnOff collapses it.
            Invoke("TurnOff", 0.5f);
        }
        /// <summary>
        /// Collapses the beam by moving its end point back onto the start, also when the target is
        /// gone by then.
        /// </summary>
        void TurnOff()
        {
            _Line.SetPosition(1, _Start);
        }

        void Update()
        {

        }
    }
}
