// Stand-in for Unity's Input (keys, mouse buttons, mouse position, axes) and KeyCode: a device that
// a test presses. Unity samples input at the start of a frame, so a press or release made between
// frames is seen from the next frame on: GetKeyDown/GetKeyUp hold for that one frame, GetKey from
// the press until the release.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static partial class Input
    {
        class KeyState { public int down; public int up = int.MaxValue; }

        static readonly Dictionary<KeyCode, KeyState> keys = new Dictionary<KeyCode, KeyState>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static Input() { EngineLoop.OnReset += () => { keys.Clear(); axes.Clear(); mousePosition = Vector3.zero; }; }

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Presses a key (or mouse button, KeyCode.Mouse0 and on) from the next frame.</summary>
        public static void Press(KeyCode key) { keys[key] = new KeyState { down = Time.frameCount + 1 }; }
        /// <summary>Lets a pressed key go from the next frame.</summary>
        public static void Release(KeyCode key) { if (keys.TryGetValue(key, out KeyState s)) s.up = Time.frameCount + 1; }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        public static bool GetKey(KeyCode key) => keys.TryGetValue(key, out KeyState s) && s.down <= Time.frameCount && Time.frameCount < s.up;
        public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out KeyState s) && s.down == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => keys.TryGetValue(key, out KeyState s) && s.up == Time.frameCount;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }
}
