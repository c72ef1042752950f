/*
 * Adds level fields to a located object. Unlike LevelableModel, it has no IsMaxLevel check.
 */
using System;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class LevelableLocatableObjectModel : LocatableObjectModel
    {
        public int CurrentLevel;
        public int MaxLevel;
    }
}
