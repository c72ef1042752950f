/*
 * Names four menu buttons, numbered from zero in this order.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public enum ButtonTypes
    {
        NewGameButton,
        ContinueGameButton,
        QuitGameButton,
        SettingsButton
    }
}
