/*
 * Base for upgradable parts, holding the current and highest level.
 */
using System;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class LevelableModel
    {
        public int CurrentLevel;
        public int MaxLevel;

        public bool IsMaxLevel
        {
            get
            {
                // Uses exact equality, so a level pushed past MaxLevel reads as not at max.
                return this.CurrentLevel == this.MaxLevel;
            }
        }
    }
}
