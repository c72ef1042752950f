using UnityEngine;
using UnityEngine.InputSystem;

namespace ZentaVia.Games.Belter
{
    public class MainMenuScript : MonoBehaviour
    {
        private void Start()
        {
            Cursor.visible = true;
        }

        private void Update()
        {
            // Creates and saves a new game once a press, in the frame the key goes down.
            if (Keyboard.current.spaceKey.wasPressedThisFrame)
            {
                GlobalLogic.Instance.Game = GameModel.CreateNew();
                GlobalLogic.Instance.Game.Save(true);
            }
        }
    }
}
