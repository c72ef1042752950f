/*
 * Copies the game's HUDInfo string into the text field every frame.
 */
using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class HUDInfoScript : MonoBehaviour
    {
        public TMP_Text Info;

        private void Start()
        {
            
        }

        private void Update()
        {
            Info.text = GlobalLogic.Instance.Game.HUDInfo;
        }
    }
}
