/*
 * Holds a miner's cargo, target asteroid and hit points. CreateNew starts it at 10 hit points, the
 * level 1 maximum. FindNearestAsteroid searches from the miner's own x and y and changes status
 * only when an asteroid id comes back.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
	[Serializable]
	public class MinerModel : FriendlyUnitModel
	{
		public Guid TargetAsteroidId;
		public CargoModel Cargo;
		public int HitPoints;

		public int CargoCount => Cargo.TotalHeld;
		/// <summary>
		/// Level 1 costs 195 - 1 + 50 = 244; level 2 costs 439.
		/// </summary>
		public int Cost => 195 * CurrentLevel - 1 + 50;
		public int MaxHitPoints => CurrentLevel * 10;

		public static MinerModel CreateNew(int level)
		{
			return new MinerModel
			{
				Id = Guid.NewGuid(),
				Cargo = CargoModel.CreateNew(),
				CurrentLevel = level,
				Type = FriendlyUnitTypes.Miner,
				Status = FriendlyUnitStatuses.New,
				HitPoints = 10,
			};
		}

		public void FindNearestAsteroid()
		{
			TargetAsteroidId = GlobalLogic.Instance.Game.ClosestAsteroid(Location.x, Location.y);
			if (TargetAsteroidId != Guid.Empty)
			{
				Status = FriendlyUnitStatuses.HeadingTowardsTarget;
			}
		}
		
		/// <summary>
		/// The unit dies once its hit points reach zero.
		/// </summary>
		public void TakeDamage(int amount)
		{
			HitPoints -= amount;
			if (HitPoints <= 0)
			{
				HitPoints = 0;
				Status = FriendlyUnitStatuses.Dying;
			}
		}
	}
}
