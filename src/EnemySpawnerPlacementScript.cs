using UnityEngine;

namespace ZentaVia.Games.Belter
{
	public class EnemySpawnerPlacementScript : MonoBehaviour
	{
		public EnemySpawnerScript SpawnerPrefab;

		private int _Index;
		private bool _Placing;
		
		// Start is called once before the first execution of Update after the MonoBehaviour is created
		private void Start()
		{
			_Index = 0;
			// The short delay gives the game state time to be ready before the lair is read.
			InvokeRepeating(nameof(PlaceSpawner), .1f, .1f);
		}

		/// <summary>
		/// Places a single spawner at the lair's x and y with z set to 0, then cancels the
		/// repeating call.
		/// </summary>
		private void PlaceSpawner()
		{
			if (_Placing) return;
			
			_Placing = true;
			
			var lair = GlobalLogic.Instance.Game.Lair;
			var spawn = new Vector3(lair.Location.x, lair.Location.y, 0f);
				
			Instantiate(SpawnerPrefab, spawn, Quaternion.identity).Initialize(lair);
		
			_Placing = false;
			CancelInvoke(nameof(PlaceSpawner));
		}
		
		// Update is called once per frame
		private void Update()
		{
			
		}
	}
}
