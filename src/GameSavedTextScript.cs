using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class GameSavedTextScript : MonoBehaviour
    {
        public TMP_Text GameSaved;

        private void Start()
        {
        }

        public void SetText(string value)
        {
            GameSaved.text = value;
            // The text clears after 4 seconds. Calling this again before then keeps the earlier
            // timer, which can clear the new text early.
            Invoke("ClearText", 4f);
        }

        public void ClearText()
        {
            GameSaved.text = string.Empty;
        }

        private void Update()
        {
        }
    }
}
