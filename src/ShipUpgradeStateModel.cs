/*
 * Tracks a purchased tier number for each upgrade category. The constructor seeds the four listed
 * categories at tier 0.
 */
using System;
using System.Collections.Generic;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class ShipUpgradeStateModel
    {
        public Dictionary<UpgradeCategory, int> PurchasedTiers;

        /// <summary>
        /// A category missing from the dictionary reads as tier 0 instead of throwing.
        /// </summary>
        public int GetTier(UpgradeCategory category)
        {
            if (!PurchasedTiers.TryGetValue(category, out var tier))
                return 0;
            return tier;
        }

        /// <summary>
        /// Adds the category if it is absent and overwrites it otherwise; any int is stored as
        /// given.
        /// </summary>
        public void SetTier(UpgradeCategory category, int tier)
        {
            PurchasedTiers[category] = tier;
        }

        public ShipUpgradeStateModel()
        {
            PurchasedTiers = new Dictionary<UpgradeCategory, int>
            {
                { UpgradeCategory.Mining, 0 },
                { UpgradeCategory.Propulsion, 0 },
                { UpgradeCategory.Combat, 0 },
                { UpgradeCategory.Utility, 0 }
            };
        }
    }
}
