/*
 * Holds an aggressor's target lair and hit points, with a cost of 500 and maximum hit points of 10
 * per level; CreateNew gives it a fresh id at the given level.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
	[Serializable]
	public class AggressorModel : FriendlyUnitModel
	{
		public Guid TargetLairId;
		public int HitPoints;

		public int MaxHitPoints => CurrentLevel * 10;
		public int Cost => 500 * CurrentLevel;

		public static AggressorModel CreateNew(int level)
		{
			return new AggressorModel
			{
				Id = Guid.NewGuid(),
				CurrentLevel = level,
				Type = FriendlyUnitTypes.Miner,
				Status = FriendlyUnitStatuses.Idle,
			};
		}

		public void FindNearestLair()
		{
			
		}
	}
}
