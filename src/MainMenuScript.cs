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
            // isPressed stays true on every frame the key is held. Each of those frames creates
            // and saves a new game.
            if (Keyboard.current.spaceKey.isPressed)
            {
                GlobalLogic.Instance.Game = GameModel.CreateNew();
                GlobalLogic.Instance.Game.Save(true);
            }
        }
    }
}
