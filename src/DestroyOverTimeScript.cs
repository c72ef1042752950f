using UnityEngine;

namespace ZentaVia.Games.Belter
{
	public class DestroyOverTimeScript : MonoBehaviour
	{
		public float Lifetime;

		// Start is called once before the first execution of Update after the MonoBehaviour is created
		private void Start()
		{
			// Destroys the object Lifetime seconds after Start; with 0 it goes on the next update.
			Invoke(nameof(Die), Lifetime);
		}

		private void Die()
		{
			Destroy(gameObject);
		}

		// Update is called once per frame
		private void Update()
		{
            
		}
	}
}
