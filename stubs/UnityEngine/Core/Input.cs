// Stand-in for Unity's Input: touches (also seen as the mouse) and keys, fed by the host (player/)
// one frame at a time. KeyCode.Escape is the phone's back key.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly List<Touch> touchList = new List<Touch>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseHeld;
        private static bool mouseDown;
        private static bool mouseUp;

        /// <summary>
        /// Setting this changes nothing in this stub, because only finger 0 is ever reported; Unity
        /// reports several fingers when it is on.
        /// </summary>
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition { get; private set; }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static bool anyKey
        {
            get { return keysDown.Count > 0 || mouseHeld || mouseDown || mouseUp; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>
        /// Buttons other than 0 always give false here, unlike Unity, which reports the right and
        /// middle mouse buttons too.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && (mouseHeld || mouseDown);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        /// <summary>Host: a touch of finger 0 in the next frame, also seen as the left mouse button.</summary>
        public static void FeedTouch(Vector2 position, Vector2 delta, TouchPhase phase)
        {
            touchList.Clear();
            // The delta argument is dropped, and this Touch has no deltaPosition field, unlike
            // Unity's Touch.
            touchList.Add(new Touch { fingerId = 0, position = position, phase = phase });
            mousePosition = new Vector3(position.x, position.y, 0f);
            mouseDown = phase == TouchPhase.Began;
            mouseUp = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
            mouseHeld = !mouseUp;
        }

        /// <summary>Host: a key held down for the next frame.</summary>
        public static void FeedKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            if (mouseUp)
            {
                touchList.Clear();
                mouseHeld = false;
            }
            mouseDown = false;
            mouseUp = false;
            keysDown.Clear();
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                touchList[i] = t;
            }
        }

        internal static void Clear()
        {
            touchList.Clear();
            keysDown.Clear();
            mouseHeld = mouseDown = mouseUp = false;
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        Menu = 319,
        Mouse0 = 323
    }
}
