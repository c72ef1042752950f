// Stand-in for the Unity engine: UI, text, events, keyboard input and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _Listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in _Listeners.ToArray()) listener();
        }

        /// <summary>
        /// A listener on an object that Instantiate copied is pointed at the copy.
        /// </summary>
        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            var copy = new UnityEvent();
            foreach (var listener in _Listeners)
            {
                copy._Listeners.Add(listener.Target is Object target && map.TryGetValue(target, out var mapped)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), mapped, listener.Method)
                    : listener);
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Slider : Component
    {
        float _Value;

        /// <summary>
        /// Kept between 0 and 1, the slider's range.
        /// </summary>
        public float value
        {
            get => _Value;
            set => _Value = Mathf.Clamp(value, 0f, 1f);
        }
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}

namespace UnityEngine.InputSystem
{
    public class KeyControl
    {
        public bool isPressed { get; internal set; }

        /// <summary>
        /// True only in the first frame of a press.
        /// </summary>
        public bool wasPressedThisFrame => isPressed && PressFrame == EngineLoop.Frame;

        internal int PressFrame;

        public bool IsPressed() => isPressed;
    }

    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();

        public KeyControl wKey = new KeyControl(), aKey = new KeyControl(), sKey = new KeyControl(), dKey = new KeyControl();
        public KeyControl qKey = new KeyControl(), eKey = new KeyControl(), cKey = new KeyControl(), mKey = new KeyControl();
        public KeyControl uKey = new KeyControl(), spaceKey = new KeyControl(), escapeKey = new KeyControl();
        public KeyControl f7Key = new KeyControl(), f8Key = new KeyControl();
        public KeyControl digit1Key = new KeyControl(), digit2Key = new KeyControl(), digit3Key = new KeyControl(), digit4Key = new KeyControl();
        public KeyControl digit5Key = new KeyControl(), digit6Key = new KeyControl(), digit7Key = new KeyControl(), digit8Key = new KeyControl();

        /// <summary>
        /// Holds the named keys (w, space, escape, 1, f7 ...) and releases all others; throws on a
        /// name that is not a key.
        /// </summary>
        public void Hold(params string[] keys)
        {
            var fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(KeyControl)).ToList();
            var names = keys.Select(k => (char.IsDigit(k[0]) ? "digit" + k : k.ToLowerInvariant()) + "Key").ToList();
            var unknown = names.FirstOrDefault(n => fields.All(f => f.Name != n));
            if (unknown != null) throw new ArgumentException($"no key {unknown}");
            foreach (var field in fields)
            {
                var key = (KeyControl)field.GetValue(this);
                // A key that goes down is pressed in the next frame that the loop steps.
                if (!key.isPressed && names.Contains(field.Name)) key.PressFrame = EngineLoop.Frame + 1;
                key.isPressed = names.Contains(field.Name);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene that the host loads next, or null.
        /// </summary>
        public static string PendingScene { get; set; }

        public static void LoadSceneAsync(string sceneName) => PendingScene = sceneName;
    }
}
