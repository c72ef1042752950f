/*
 * Copies the game's stardate display string into a text label on every frame.
 */
using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class StardateDisplayScript : MonoBehaviour
    {
        public TMP_Text Label;

        void Start()
        {

        }

        void Update()
        {
            Label.text = GlobalLogic.Instance.Game.Stardate.DisplayString;
        }
    }
}
