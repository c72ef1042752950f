/*
 * Holds a freighter's cargo, target miner and hit points, with maximum hit points of 25 and a cost
 * of 150 per level. CreateNew gives it a new cargo model and 25 hit points, which is the level 1
 * maximum. FindNearestMiner moves it to HeadingTowardsTarget only when a miner id comes back.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
	[Serializable]
	public class FreighterModel : FriendlyUnitModel
	{
		public Guid TargetMinerId;
		public CargoModel Cargo;
		public int HitPoints;

		public int MaxHitPoints => CurrentLevel * 25;
		public int CargoCount => Cargo.TotalHeld;
		public int Cost => 150 * CurrentLevel;

		public static FreighterModel CreateNew(int level)
		{
			return new FreighterModel
			{
				Id = Guid.NewGuid(),
				Cargo = CargoModel.CreateNew(),
				CurrentLevel = level,
				Type = FriendlyUnitTypes.Freighter,
				Status = FriendlyUnitStatuses.New,
				HitPoints = 25
			};
		}

		public void FindNearestMiner()
		{
			TargetMinerId = GlobalLogic.Instance.Game.ClosestMiner(true);
			if (TargetMinerId != Guid.Empty)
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
				// Clamped at zero, so a freighter with 25 hit points taking 40 damage ends at 0
				// and is marked Dying.
				HitPoints = 0;
				Status = FriendlyUnitStatuses.Dying;
			}
		}
	}
}
