/*
 * Holds a HUD element's on/off state and shows it each frame by setting the image and label to
 * white at 0.8 alpha when on and 0.3 when off. A SetState call therefore appears on the next
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZentaVia.Games.Belter
{
    public class HUDElementScript : MonoBehaviour
    {
        public Image MainImage;
        public TMP_Text MainLabel;
        public HUDELementTypes HUDElementType;
        private bool _IsEnabled;

        public bool State
        {
            get { return _IsEnabled; }
        }

        private void Start()
        {

        }

        private void Update()
        {
            if (_IsEnabled)
            {
                MainImage.color = new Color(1f, 1f, 1f, 0.8f);
                MainLabel.color = new Color(1f, 1f, 1f, 0.8f);
            }
            else
            {
                MainImage.color = new Color(1f, 1f, 1f, 0.3f);
                MainLabel.color = new Color(1f, 1f, 1f, 0.3f);
            }
        }

        public void SetState(bool isEnabled)
        {
            _IsEnabled = isEnabled;
        }

    }
}
