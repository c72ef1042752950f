/*
 * Builds the spacedock shop at startup by instantiating one marketplace panel for each upgrade and
 * item value under ParentPanel and keeping them in Panels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class SpacedockPanelScript : MonoBehaviour
    {
        public MarketplacePanelScript MPPrefab;
        public List<MarketplacePanelScript> Panels;
        public Transform ParentPanel;

        void Start()
        {
            CreateMarketplace();
        }

        void CreateMarketplace()
        {
            // Upgrade values 1 through 9 each get a panel; value 0 gets none.
            for (var i = 1; i < 10; i++)
            {
                var panel = Instantiate(MPPrefab, ParentPanel);
                panel.Initialize(MarketplaceTypes.Upgrade, (MarketplaceUpgrades)i);
                Panels.Add(panel);
            }
            // Item values 1 through 4 follow, so item panels come after the upgrade panels.
            for (var i = 1; i < 5; i++)
            {
                var panel = Instantiate(MPPrefab, ParentPanel);
                panel.Initialize(MarketplaceTypes.Item, (MarketplaceItems)i);
                Panels.Add(panel);
            }
        }
        void Update()
        {

        }
    }
}
