/*
 * Shows a help topic chosen at random and replaces it every 30 seconds, starting at once. Each
 * call to DisplayItem sets the header and body for the current topic and then picks the next topic
 * at random. Topics can repeat back to back.
 */
using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class HowToPlayPanelScript : MonoBehaviour
    {
        public TMP_Text Header;
        public TMP_Text Body;

        private int _Item;
        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so each draw gives a topic
        /// from 0 to 4.
        /// </summary>
        private const int MAX_ITEMS = 5;

        private void Start()
        {
            _Item = Random.Range(0, MAX_ITEMS);
            InvokeRepeating("DisplayItem", 0, 30);
        }

        private void DisplayItem()
        {
            // The body text is built up in this variable and written to Body once after the
            // switch.
            var text = string.Empty;
            switch (_Item)
            {
                // The lines use " | " to form two columns, with the single keys padded to line up
                // under "KEY".
                case 0:
                    Header.text = "How To Control Your Ship";
                    text = "KEY | FUNCTION\r\n";
                    text += " W  | Move Ship Forward In The Direction It's Facing.\r\n";
                    text += " A  | Move Ship Backward In The Direction It's Facing.\r\n";
                    text += " S  | Rotate Ship Counter-Clockwise.\r\n";
                    text += " D  | Rotate Ship Clockwise.\r\n";
                    text += " Z  | Strafe Ship Left In The Direction It's Facing.\r\n";
                    text += " C  | Strafe Ship Right In The Direction It's Facing.";
                    break;
                // Each line ends with \r\n, so each paragraph starts on a new line in the text
                // field.
                case 1:
                    Header.text = "How To Handle Ores";
                    text = "When you are near the asteroid you have target lock on, press the M key to mine ores.  You may only mine ores up to the level of your mining laser.\r\n";
                    text += "If there is an Excavator on your target asteroid, you will load ores from them as well as mine from the asteroid.  Loading ores from the Excavator is much quicker than mining.\r\n";
                    text += "When you are near your base, pressing the U key will unload your ores into the base, earning you money for ships and upgrades.\r\n";
                    text += "The higher the tier of ore, the more it is worth.\r\n";
                    break;
                case 2:
                    Header.text = "How To Automate Mining";
                    text = "When you have enough money, you may purchase an Excavator.  The unit will move towards the closest unoccupied asteroid and begin mining.\r\n";
                    text += "When you have enough money, you may purchase a Transport Ship.  These units move towards the closest Excavator that has ores and will load ores from the Excavator.  Once the cargo space is full, it will move back to the base and unload the ores.\r\n";
                    text += "Purchasing more Transport Ships than you have Excavators will help to speed up cash flow.\r\n";
                    text += "Purching more Excavators will help you mine faster.\r\n";
                    break;
                case 3:
                    Header.text = "All About Ores";
                    text = "Ores are the reason you have ventured into the asteroid field.  You collect ores by mining them from the asteroids.  The more rare the ore, the more cash it will generate when you unload it back at your base.\r\n";
                    text += "Your Mining Lasers can only mine ores that are at it's level or lower.  For instance, all mining lasers can mine Carbon, but only after upgrading Mining Lasers to tier 4 can you collect Copper from asteroids.\r\n";
                    text += "The further away from your base, the more rare the ores available in the asteroids.\r\n";
                    break;
                case 4:
                    Header.text = "The Scourge Of Pirates";
                    text = "Although, for the most part, you are alone in this asteroid field, Pirates will warp into here to disrupt your operation.\r\n";
                    text += "At different distances from your base are the gates through which these enemies will spawn.  Each day you spend in this asteroid field increases the threat of attacks.\r\n";
                    text += "Pirates come in many shapes and sizes, the easiest ones are small corvettes, while the hardest are large carriers and destroyers.\r\n";
                    text += "Spending some cash to build Fighters is one way to find them off.  If you fly within range of enemies, you can press the Spacebar to fire back at them..\r\n";
                    break;
                case 5:
                    Header.text = "";
                    Body.text = "";
                    break;
            }
            Body.text = text;
            // The next topic is drawn after the current one is shown, so the topic at Start
            // appears first.
            _Item = Random.Range(0, MAX_ITEMS);
        }

        private void Update()
        {
        }
    }
}
