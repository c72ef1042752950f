/*
 * Shared identity, type, status and deployment flags for friendly units; Destroy only sets Status
 * to Dying and removes nothing itself.
 */
using System;

namespace ZentaVia.Games.Belter
{
	[Serializable]
	public class FriendlyUnitModel : LevelableLocatableObjectModel
	{
		public Guid Id;
		public FriendlyUnitTypes Type;
		public FriendlyUnitStatuses Status;
		public FriendlyUnitStatuses LastStatus;
		public bool Deployed;
		public bool IsAtHome;

		public void Destroy()
		{
			Status = FriendlyUnitStatuses.Dying;
		}
	}
}
