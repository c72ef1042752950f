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
            // The text clears 4 seconds after the latest call; an earlier pending clear is dropped.
            CancelInvoke("ClearText");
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
