/*
 * Names four game states; the default value is Paused.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public enum GameStates
    {
        Paused,
        Running,
        GameOverWon,
        GameOverLoss
    }
}
