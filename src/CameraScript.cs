using UnityEngine;

namespace ZentaVia.Games.Belter
{
	public class CameraScript : MonoBehaviour
	{
		private PlayerScript _Player;

		// Start is called once before the first execution of Update after the MonoBehaviour is created
		private void Start()
		{
            
		}

		// Update is called once per frame
		private void Update()
		{
			// The player may be created after the camera, so the search is retried each frame
			// until one is found.
			if (_Player == null)
			{
				_Player = FindFirstObjectByType<PlayerScript>();
			}
			if (_Player == null) return;
			
			var x = _Player.transform.position.x;
			var y = _Player.transform.position.y;
			// Follows the player on x and y and keeps the camera at a fixed depth.
			var z = -200f;
			transform.position = new Vector3(x, y, z);
		}
	}
}
