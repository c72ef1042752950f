/*
 * Shows how much of one ore type the currently targeted asteroid holds, formatted by Beautify and
 * refreshed every frame.
 */
using System.Linq;
using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class TargetOreAmountScript : MonoBehaviour
    {
        public TMP_Text Value;
        public OreTypes OreType;
        void Start()
        {

        }

        void Update()
        {
            // Expects a target asteroid to be set. An ore type absent from its materials shows 0.
            if (GlobalLogic.Instance.Game.TargetAsteroid.Materials.Any(o => o.OreType == OreType))
            {
                Value.text = GlobalLogic.Instance.Beautify(GlobalLogic.Instance.Game.TargetAsteroid.Materials.First(o => o.OreType == OreType).Amount);
            }
            else
            {
                Value.text = "0";
            }
        }
    }
}
