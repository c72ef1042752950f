using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class LocationDisplayScript : MonoBehaviour
    {
        public TMP_Text Label;

        private void Start()
        {

        }

        private void Update()
        {
            // Shows the ship's x and y with two decimals, for example "(12.35,-4.00)", rebuilt
            // every frame; the decimal separator follows the current culture.
            Label.text = "(" + GlobalLogic.Instance.Game.Ship.Location.x.ToString("0.00") + "," + GlobalLogic.Instance.Game.Ship.Location.y.ToString("0.00") + ")";
        }

    }
}
