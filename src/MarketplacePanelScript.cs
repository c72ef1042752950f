/*
 * Shows and sells one marketplace entry, either an upgrade or an item, which Initialize chooses.
 * Type decides which of the two enum fields is read, and the other one is ignored. Each frame
 * Update rewrites the title, level and cost texts from the shared game state. It also colors the
 * Buy label lime green or gray from CanBuy, so the panel follows cash and level changes without
 * any events. BuyOne is called from a button or from PlayerScript's number keys, and it only
 * forwards to the matching purchase method on the game, which decides whether the purchase goes
 * through.
 */
using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class MarketplacePanelScript : MonoBehaviour
    {

        /// <summary>
        /// Selects the branch taken in BuyOne and Update. With Upgrade only the Upgrade field
        /// counts, and with Item only the Item field counts. A value matching neither case leaves
        /// the panel inert.
        /// </summary>
        public MarketplaceTypes Type;
        public MarketplaceUpgrades Upgrade;
        public MarketplaceItems Item;

        /// <summary>
        /// These text fields are overwritten by Update, so any text set on them in the editor is
        /// replaced as soon as Update runs.
        /// </summary>
        public TMP_Text Title;
        public TMP_Text Level;
        public TMP_Text Cost;
        public TMP_Text Buy;

        void Start()
        {

        }

        /// <summary>
        /// Sets Type and Upgrade but leaves Item as it was, so the caller must pass
        /// MarketplaceTypes.Upgrade for the upgrade to be used.
        /// </summary>
        public void Initialize(MarketplaceTypes type, MarketplaceUpgrades upgrade)
        {
            this.Type = type;
            this.Upgrade = upgrade;
        }
        /// <summary>
        /// Item counterpart of the overload above; Upgrade keeps its previous or default value.
        /// </summary>
        public void Initialize(MarketplaceTypes type, MarketplaceItems item)
        {
            this.Type = type;
            this.Item = item;
        }


        /// <summary>
        /// Picks the purchase by Type, then by the upgrade or item, and calls it once for each
        /// call. An enum value with no case does nothing.
        /// </summary>
        public void BuyOne()
        {
            switch (Type)
            {

                case MarketplaceTypes.Upgrade:
                    switch (Upgrade)
                    {
                        case MarketplaceUpgrades.Armor:
                            GlobalLogic.Instance.Game.BuyHullUpgrade();
                            break;
                        case MarketplaceUpgrades.Defender:
                            GlobalLogic.Instance.Game.BuyDefenderUpgrade();
                            break;
                        case MarketplaceUpgrades.Freighter:
                            GlobalLogic.Instance.Game.BuyFreighterUpgrade();
                            break;
                        case MarketplaceUpgrades.Miner:
                            GlobalLogic.Instance.Game.BuyMinerUpgrade();
                            break;
                        case MarketplaceUpgrades.MiningLaser:
                            GlobalLogic.Instance.Game.BuyMiningLaserUpgrade();
                            break;
                    }
                    break;
                case MarketplaceTypes.Item:
                    switch (Item)
                    {
                        case MarketplaceItems.Defender:
                            GlobalLogic.Instance.Game.BuyDefender();
                            break;
                        case MarketplaceItems.Freighter:
                            GlobalLogic.Instance.Game.BuyFreighter();
                            break;
                        case MarketplaceItems.Miner:
                            GlobalLogic.Instance.Game.BuyMiner();
                            break;
                    }
                    break;
            }
        }



        void Update()
        {
            switch (Type)
            {

                case MarketplaceTypes.Upgrade:
                    // CanBuy is asked on every frame, so the color tracks cash as it changes:
                    // green when the game reports the upgrade affordable, gray otherwise.
                    Buy.color = GlobalLogic.Instance.Game.CanBuy(Upgrade) ? Color.limeGreen : Color.gray;
                    switch (Upgrade)
                    {
                        case MarketplaceUpgrades.Armor:
                            Title.text = "Upgrade Hulls";
                            Level.text = GlobalLogic.Instance.Game.HullLevelText;
                            Cost.text = GlobalLogic.Instance.Game.HullLevelCostText;
                            break;
                        case MarketplaceUpgrades.Defender:
                            Title.text = "Upgrade Fighters";
                            Level.text = GlobalLogic.Instance.Game.DefenderLevelText;
                            Cost.text = GlobalLogic.Instance.Game.DefenderLevelCostText;
                            break;
                        case MarketplaceUpgrades.Freighter:
                            Title.text = "Upgrade Transports";
                            Level.text = GlobalLogic.Instance.Game.FreighterLevelText;
                            Cost.text = GlobalLogic.Instance.Game.FreighterLevelCostText;
                            break;
                        case MarketplaceUpgrades.Miner:
                            Title.text = "Upgrade Excavators";
                            Level.text = GlobalLogic.Instance.Game.MinerLevelText;
                            Cost.text = GlobalLogic.Instance.Game.MinerLevelCostText;
                            break;
                        case MarketplaceUpgrades.MiningLaser:
                            Title.text = "Upgrade Lasers";
                            Level.text = GlobalLogic.Instance.Game.MiningLaserLevelText;
                            Cost.text = GlobalLogic.Instance.Game.MiningLaserLevelCostText;
                            break;
                    }
                    break;
                case MarketplaceTypes.Item:
                    // Same affordability coloring as for upgrades, using the item overload of
                    // CanBuy.
                    Buy.color = GlobalLogic.Instance.Game.CanBuy(Item) ? Color.limeGreen : Color.gray;
                    switch (Item)
                    {
                        case MarketplaceItems.Defender:
                            Title.text = "Buy Fighter";
                            // For item panels the Level field shows the game's count text rather
                            // than a level.
                            Level.text = GlobalLogic.Instance.Game.DefendersText;
                            Cost.text = GlobalLogic.Instance.Game.DefenderCostText;
                            break;
                        case MarketplaceItems.Freighter:
                            Title.text = "Buy Transport";
                            Level.text = GlobalLogic.Instance.Game.FreightersText;
                            Cost.text = GlobalLogic.Instance.Game.FreighterCostText;
                            break;
                        case MarketplaceItems.Miner:
                            Title.text = "Buy Excavator";
                            Level.text = GlobalLogic.Instance.Game.MinersText;
                            Cost.text = GlobalLogic.Instance.Game.MinerCostText;
                            break;
                    }
                    break;
            }
        }
    }
}
