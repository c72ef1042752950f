/*
 * Counts game time one minute per Tick, rolling minutes into hours, hours into days, and day 365
 * over into day 1 of the next year.
 */
using System;
using Random = UnityEngine.Random;

namespace ZentaVia.Games.Belter
{
	[Serializable]
	public class StardateModel
	{
		public int Year;
		public int Minute;
		public int Hour;
		public int Day;
		public bool CanSpawn;
		public int LastDay;
		public bool FirstDay;

		public string DisplayString => $"{Year}.{Day}.{Hour}.{Minute}";

		public void Tick()
		{
			Minute += 1;
			if (Minute > 59)
			{
				Minute = 0;
				Hour += 1;
				
				// CanSpawn turns true at hour 21 and back to false when the day rolls over after
				// hour 23.
				if (Hour == 21)
				{
					CanSpawn = true;
				}
				else if (Hour > 23)
				{
					Hour = 0;
					Day += 1;
					FirstDay = false;
					if (Day > 365)
					{
						Day = 1;
						Year += 1;
					}

					CanSpawn = false;
				}	
			}
		}
	}
}
