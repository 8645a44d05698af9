// Stand-in for Unity's Input (no keyboard or touch exists: nothing is pressed unless the host presses it through SetKeyDown/SetMouseButtonDown).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>Frame in which each key went down; it comes up again in the frame after.</summary>
        private static readonly Dictionary<KeyCode, int> s_KeyDownFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<int, int> s_MouseDownFrame = new Dictionary<int, int>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host side: the key is pressed in the next frame that runs (GetKeyDown) and released in the one after (GetKeyUp).</summary>
        public static void SetKeyDown(KeyCode key)
        {
            s_KeyDownFrame[key] = Time.frameCount;
        }

        /// <summary>Host side: a tap at a screen position (pixels, origin bottom-left); the button goes down in the next frame that runs.</summary>
        public static void SetMouseButtonDown(int button, Vector3 position)
        {
            mousePosition = position;
            s_MouseDownFrame[button] = Time.frameCount;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return s_KeyDownFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int frame;
            return s_KeyDownFrame.TryGetValue(key, out frame) && frame + 1 == Time.frameCount;
        }

        public static bool GetMouseButtonDown(int button)
        {
            int frame;
            return s_MouseDownFrame.TryGetValue(button, out frame) && frame == Time.frameCount;
        }
    }
}
