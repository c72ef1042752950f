/*
 * TurnOn stretches local X to a random scale between 20 and 24; TurnOff restores unit scale.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class ThrusterScript : MonoBehaviour
    {
        public void TurnOn()
        {
            this.transform.localScale = new Vector3(Random.Range(20f, 24f), 1, 1);
        }

        public void TurnOff()
        {
            this.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
