/*
 * Runs the loading scene: after half a second it loads the game, then fades the panel to black and
 * saves. A tenth of a second later it starts loading GameScene asynchronously. The fade adds 0.01
 * alpha per frame, so it takes about 100 frames, and its time in seconds depends on the frame
 * rate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZentaVia.Games.Belter
{
    public class LoadGameSceneScript : MonoBehaviour
    {
        public Image FadePanel;
        private bool _FadingOut;
        private float _Alpha;

        private void Start()
        {
            FadePanel.color = new Color(0f, 0f, 0f, 0.0f);
            _Alpha = 0.0f;
            _FadingOut = false;
            // The delay lets the scene show one or more frames before the load runs.
            Invoke("LoadIt", 0.5f);
        }

        private void LoadIt()
        {
            GlobalLogic.Instance.LoadGame();
            _FadingOut = true;
        }

        private void Update()
        {
            if (_FadingOut)
            {
                if (_Alpha < 1.0f)
                {
                    _Alpha += 0.01f;
                    if (_Alpha > 1.0f)
                    {
                        _Alpha = 1.0f;
                    }
                    FadePanel.color = new Color(0.0f, 0f, 0f, _Alpha);
                }
                else
                {
                    // Cleared first, so the save and the scene load happen only once.
                    _FadingOut = false;

                    GlobalLogic.Instance.Game.Save(true);

                    Invoke("LaunchGameScene", 0.1f);
                }
            }
        }

        private void LaunchGameScene()
        {
            SceneManager.LoadSceneAsync("GameScene");
        }
    }
}
