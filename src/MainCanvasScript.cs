/*
 * An empty component; EnemySpawnerScript finds it by type and uses its transform as the parent for
 * wave announcements.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class MainCanvasScript : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
