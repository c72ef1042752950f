/*
 * Holds a defender's target enemy, fire rate and hit points, with level-scaled cost and maximum
 * hit points. CreateNew starts every defender at 50 hit points and a 0.33 fire rate, so a level 3
 * defender starts at 50 of its 150 maximum.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
	[Serializable]
	public class DefenderModel : FriendlyUnitModel
	{
		public Guid TargetEnemyId;
		public float FireRate;
		public int HitPoints;

		public int Cost => 100 * CurrentLevel;
		public int MaxHitPoints => CurrentLevel * 50;

		public static DefenderModel CreateNew(int level)
		{
			return new DefenderModel
			{
				Id = Guid.NewGuid(),
				CurrentLevel = level,
				Type = FriendlyUnitTypes.Defender,
				Status = FriendlyUnitStatuses.New,
				HitPoints = 50,
				FireRate = 0.33f,
			};
		}

		public void FindNearestEnemy()
		{
			TargetEnemyId = GlobalLogic.Instance.Game.ClosestEnemy();
			// Status is left unchanged when no enemy is found.
			if (TargetEnemyId != Guid.Empty)
			{
				Status = FriendlyUnitStatuses.HeadingTowardsTarget;
			}
		}

		/// <summary>
		/// A unit dies once its hit points reach zero.
		/// </summary>
		public void TakeDamage(int amount)
		{
			HitPoints -= amount;
			if (HitPoints <= 0)
			{
				// Clamped at zero; for example, 10 hit points taking 25 damage end at 0, not -15.
				HitPoints = 0;
				Status = FriendlyUnitStatuses.Dying;
			}
		}
	}
}
