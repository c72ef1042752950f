/*
 * Turns an engine's visual on by stretching its transform to a random length between 18 and 24,
 * and off by restoring unit scale.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class EngineScript : MonoBehaviour
    {

        public void TurnOn()
        {
            transform.localScale = new Vector3(3, Random.Range(18.0f, 24.0f), 4);
        }

        public void TurnOff()
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
