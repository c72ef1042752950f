/*
 * Creates two linked wormhole pairs, 0 with 2 and 1 with 3, with each end placed at a random angle
 * on a circle of radius 3 × (ring + 2).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ZentaVia.Games.Belter
{
	[Serializable]
	public class WormholeModel : LocatableObjectModel
	{
		public Guid Id;
		public Guid TargetId;

		public static List<WormholeModel> CreateWormholes()
		{
			var pairs = new List<WormholeModel>
			{
				new WormholeModel { Id = Guid.NewGuid() },
				new WormholeModel { Id = Guid.NewGuid() },
				new WormholeModel { Id = Guid.NewGuid() },
				new WormholeModel { Id = Guid.NewGuid() },
			};

			// Rings 9 and 10 give radii 33 and 36; their partners on rings 19 and 20 sit at 63 and
			// 66.
			pairs[0].SetLocation(GetLocation(9));
			pairs[0].SetRotation(Random.rotation);
			pairs[0].TargetId = pairs[2].Id;
			pairs[1].SetLocation(GetLocation(10));
			pairs[1].SetRotation(Random.rotation);
			pairs[1].TargetId = pairs[3].Id;
			pairs[2].SetLocation(GetLocation(19));
			pairs[2].SetRotation(Random.rotation);
			pairs[2].TargetId = pairs[0].Id;
			pairs[3].SetLocation(GetLocation(20));
			pairs[3].SetRotation(Random.rotation);
			pairs[3].TargetId = pairs[1].Id;
			
			return pairs;
		}
		
		private static Vector3 GetLocation(int ring)
		{
			var angle = Random.Range(0f, Mathf.PI * 2f);
			var distance = 3f * (ring + 2);
			var x = Mathf.Cos(angle) * distance;
			var y = Mathf.Sin(angle) * distance;
			// The circle lies in the x-z plane, with y set to 0.
			return new Vector3(x, 0f, y);
		}
	}
}
