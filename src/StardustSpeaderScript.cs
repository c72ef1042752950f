/*
 * Scatters stardust prefabs around this object: 100 at start, then one every 0.125 s, or 8 per
 * second, while it runs.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class StardustSpeaderScript : MonoBehaviour
    {
        public DestroyOverTimeScript StardustPrefab;

        float _NextOne;
        void Start()
        {
            _NextOne = Time.time + 0.125f;
            for (var i = 0; i < 100; i++)
            {
                Spread();
            }
        }

        void Update()
        {
            if (Time.time > _NextOne)
            {
                _NextOne = Time.time + 0.125f;
                Spread();
            }
        }
        void Spread()
        {
            float x = this.transform.position.x;
            float y = this.transform.position.y;
            float z = -1;
            // Each speck lands uniformly within a 30 by 30 square centered on the current
            // position, at z = -1.
            var new_x = Random.Range(x - 15f, x + 15f);
            var new_y = Random.Range(y - 15f, y + 15f);

            Instantiate(StardustPrefab, new(new_x, new_y, z), Quaternion.identity);
        }
    }
}
