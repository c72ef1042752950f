/*
 * Drives the game from outside by stepping EngineLoop frame by frame, swapping scenes whenever a
 * script sets SceneManager.PendingScene, and turning the live objects into text. A new host builds
 * the named scene and steps one frame, so Start methods have run before the first screen is read.
 * Run, Press and Click each check for a pending scene after a step or click, so a scene change is
 * built before the next frame. Screen reads each live object's texts, sliders, canvas groups,
 * positions and buttons. Quit is set once Application.quitting fires, and it stops both Run and
 * Program's read loop.
 */
using System;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZentaVia.Games.Belter.Host
{
    /// <summary>
    /// Plays the engine's part: loads the scenes, steps the frame loop at 60 frames a game second
    /// with the keys held, clicks, and renders the screen as plain text.
    /// </summary>
    public class GameHost
    {
        /// <summary>
        /// Each step advances game time by this much, and Run turns seconds into a frame count with
        /// it.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        public string Scene { get; private set; }
        public bool Quit { get; private set; }

        public GameHost(string scene = "MenuScene")
        {
            // Application.Quit only raises this event, so this flag is how a script's quit reaches
            // Run and the program loop.
            Application.quitting += () => Quit = true;
            Load(scene);
            // One frame is stepped so the new scene's Start methods run before anyone reads the
            // screen.
            Run(FrameTime);
        }

        /// <summary>
        /// Unloads the scene, GlobalLogic staying, and builds the one named.
        /// </summary>
        public void Load(string scene)
        {
            // Marks every registered object destroyed and drops all queued invokes, coroutines and
            // destroys, so nothing from the old scene runs in the next Step.
            EngineLoop.UnloadScene();
            // Cleared first so LoadPending does not load this scene again after the load.
            SceneManager.PendingScene = null;
            Scene = scene;
            // Throws ArgumentException for an unknown name, after the old scene is already gone.
            Scenes.Build(scene);
        }

        /// <summary>
        /// Steps round(seconds / FrameTime) frames with the keys held: 0.5 seconds is 30 frames,
        /// while 0.001 seconds or a negative value rounds to no frames. It stops early once Quit is
        /// set.
        /// </summary>
        public void Run(float seconds, params string[] keys)
        {
            Keyboard.current.Hold(keys);
            try
            {
                for (var frame = 0; frame < Math.Round(seconds / FrameTime) && !Quit; frame++)
                {
                    EngineLoop.Step(FrameTime);
                    // Checked after every frame, so a scene change asked for during a step is
                    // built before the next step, and the remaining frames run in the new scene.
                    LoadPending();
                }
            }
            finally
            {
                // Runs even if a step throws, so the held keys are replaced by an empty set before
                // the next command.
                Keyboard.current.Hold();
            }
        }

        void LoadPending()
        {
            if (SceneManager.PendingScene != null) Load(SceneManager.PendingScene);
        }

        /// <summary>
        /// The first TMP_Text on the object or its children, or null when there is none.
        /// </summary>
        static string Label(Component component) => component.gameObject.GetComponentInChildren<TMP_Text>()?.text;

        /// <summary>
        /// Clicks the enabled button whose label, or whose panel's title, reads the label.
        /// </summary>
        public string Press(string label)
        {
            var buttons = EngineLoop.Live.SelectMany(o => o.GetComponents<Button>()).ToList();
            var matches = buttons.Where(b => Label(b) == label).ToList();
            // Only when no button's own label matches are buttons matched by their parent's text,
            // so a panel's Buy button can be pressed by a text of its panel.
            if (matches.Count == 0) matches = buttons.Where(b => b.transform.parent != null && Label(b.transform.parent) == label).ToList();
            if (matches.Count == 0) return $"no button {label}";
            // Among several matches the first enabled one is clicked. If every match is disabled,
            // that is reported and nothing is clicked.
            var button = matches.FirstOrDefault(b => b.interactable);
            if (button == null) return $"{label} is disabled";
            button.onClick.Invoke();
            // The listener may have set a pending scene, which is loaded before the frame that
            // lets the click take effect.
            LoadPending();
            Run(FrameTime);
            return null;
        }

        public string Click(float x, float y)
        {
            // Raycasts from Camera.main through the screen point and calls OnMouseDown on the hit
            // object's behaviours. It returns null without a main camera or without a hit.
            var hit = EngineLoop.Click(new Vector2(x, y));
            LoadPending();
            Run(FrameTime);
            return hit == null ? "nothing there" : $"clicked {hit.name}";
        }

        /// <summary>
        /// Slash-separated names from the root down, e.g. Canvas/HUD/MineIndicator/Label.
        /// </summary>
        static string Path(GameObject gameObject) =>
            gameObject.transform.parent == null ? gameObject.name : Path(gameObject.transform.parent.gameObject) + "/" + gameObject.name;

        /// <summary>
        /// Alpha below 0.5 is checked first, so a half-transparent grey text shows only (dim).
        /// Other colours add nothing.
        /// </summary>
        static string Shade(Color color) =>
            color.a < 0.5f ? " (dim)" : color == Color.gray ? " (grey)" : color == Color.limeGreen ? " (green)" : string.Empty;

        public string Screen()
        {
            var screen = new StringBuilder($"== {Scene} ==\n");
            var live = EngineLoop.Live.ToList();
            foreach (var gameObject in live)
            {
                foreach (var text in gameObject.GetComponents<TMP_Text>().Where(t => !string.IsNullOrEmpty(t.text)))
                {
                    // Carriage returns are stripped so each text's line breaks print the same way.
                    screen.Append($"{Path(gameObject)}: {text.text.Replace("\r", string.Empty)}{Shade(text.color)}\n");
                }
                foreach (var slider in gameObject.GetComponents<Slider>()) screen.Append($"{Path(gameObject)}: {slider.value:0.00}\n");
                foreach (var group in gameObject.GetComponents<CanvasGroup>()) screen.Append($"{Path(gameObject)}: alpha {group.alpha:0.00}\n");
                // Every object with a RectTransform gets this line, not only pointer arrows. x and
                // y are rounded to whole units and the z turn to whole degrees.
                if (gameObject.transform is RectTransform arrow)
                {
                    screen.Append($"{Path(gameObject)}: at ({arrow.position.x:0},{arrow.position.y:0}) turned {arrow.rotation.eulerAngles.z:0}\n");
                }
                foreach (var button in gameObject.GetComponents<Button>())
                {
                    // Buttons are listed by label, so a button without text prints as [].
                    screen.Append($"[{Label(button)}] {(button.interactable ? "enabled" : "disabled")}\n");
                }
            }
            // Grouped by type name and sorted, so the summary's order does not depend on the order
            // the objects were made.
            var counts = live.SelectMany(o => o.GetComponents<MonoBehaviour>()).GroupBy(b => b.GetType().Name).OrderBy(g => g.Key);
            screen.Append("objects: " + string.Join(", ", counts.Select(g => $"{g.Key} {g.Count()}")) + "\n");
            return screen.ToString();
        }
    }
}
