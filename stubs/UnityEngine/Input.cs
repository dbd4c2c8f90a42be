// Stand-in for the game engine's Input: touches, mouse and keys, fed by the start (or a test) through settable state.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// touches and mousePosition hold until changed. SetMouseButtonDown and SetKeyDown make GetMouseButtonDown and
    /// GetKeyDown true for the next frame only (cleared when EngineLoop.Frame ends).
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<int> _buttonsDown = new HashSet<int>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        public static Touch[] touches { get; set; } = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetMouseButtonDown(int button) => _buttonsDown.Contains(button);

        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);

        public static void SetMouseButtonDown(int button) => _buttonsDown.Add(button);

        public static void SetKeyDown(KeyCode key) => _keysDown.Add(key);

        internal static void EndFrame()
        {
            _buttonsDown.Clear();
            _keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
