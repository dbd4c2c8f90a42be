// Stand-in for the game engine's Input: no touch screen or mouse here; keys are fed by the start (or a test).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; }
    }

    /// <summary>
    /// Nothing touches the screen or presses the mouse: the start and the tests click through UICamera. SetKeyDown
    /// makes GetKeyDown true for the next frame only (cleared when EngineLoop.Frame ends).
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        public static Touch[] touches { get; } = new Touch[0];

        public static Vector3 mousePosition => Vector3.zero;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetMouseButtonDown(int button) => false;

        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);

        public static void SetKeyDown(KeyCode key) => _keysDown.Add(key);

        internal static void EndFrame()
        {
            _keysDown.Clear();
        }
    }
}
