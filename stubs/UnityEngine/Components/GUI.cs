// Stand-in for Unity's immediate-mode GUI and GUITexture: nothing is drawn; the labels and buttons of
// the current frame are recorded (GUI.Drawn), and GUI.Button answers a tap (mouse button 0 released
// this frame) inside its rect. GUI rects count y from the top of the 1280x720 screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static int drawnFrame = -1;
        private static readonly List<KeyValuePair<Rect, string>> drawn = new List<KeyValuePair<Rect, string>>();

        /// <summary>The texts drawn by GUI calls in the current frame, with their rects.</summary>
        public static List<KeyValuePair<Rect, string>> Drawn
        {
            get
            {
                if (drawnFrame != Time.frameCount)
                {
                    drawnFrame = Time.frameCount;
                    drawn.Clear();
                }
                return drawn;
            }
        }

        public static void Label(Rect position, string text)
        {
            Drawn.Add(new KeyValuePair<Rect, string>(position, text));
        }

        public static bool Button(Rect position, string text)
        {
            Drawn.Add(new KeyValuePair<Rect, string>(position, text));
            if (!Input.GetMouseButtonUp(0))
            {
                return false;
            }
            Vector3 mouse = Input.mousePosition;
            return position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
        }
    }

    public class GUITexture : Behaviour
    {
    }
}
