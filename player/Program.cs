// The start: does the Unity player's part. Builds the game, loads a scene (Main unless an argument
// names another), runs frames and reads commands from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace HuntingPlayer
{
    public static class Program
    {
        /// <summary>
        /// Returns 1 when no scene of the given name can be started, and 0 otherwise. The 0 covers
        /// a loop ended by the quit command, by the end of standard input or by the engine asking
        /// to quit.
        /// </summary>
        public static int Main(string[] args)
        {
            // Arguments are read in order, so a later one wins. With args Level2 --update-host X
            // --serve data, the scene is Level2 and the host is the file server's address, not X.
            string scene = "Main";
            // The asset server: UPDATE_HOST, --update-host URL, or --serve FOLDER (the stand-in server).
            string updateHost = Environment.GetEnvironmentVariable("UPDATE_HOST");
            for (int i = 0; i < args.Length; i++)
            {
                // The i + 1 check keeps a trailing --update-host or --serve that has no value from
                // reading past the array. It then falls through to the dash test, and like any
                // other word starting with a dash it is ignored.
                if (args[i] == "--update-host" && i + 1 < args.Length)
                {
                    updateHost = args[++i];
                }
                else if (args[i] == "--serve" && i + 1 < args.Length)
                {
                    // The folder argument is consumed by ++i inside this call, so args[i] on the
                    // next line is that folder.
                    updateHost = new UpdateHost.FileServer(args[++i]).Url;
                    Console.WriteLine("serving " + args[i] + " at " + updateHost);
                }
                else if (!args[i].StartsWith("-"))
                {
                    scene = args[i];
                }
            }
            // Without a setting downloads fail at once: the address the code names is never called.
            DownLoadManager.UpdateHost = string.IsNullOrEmpty(updateHost) ? string.Empty : updateHost.TrimEnd('/') + "/";
            EngineHost.LoadAssemblyOf(typeof(Singleton<>));
            if (!EngineHost.Start(scene))
            {
                Console.WriteLine("no scene named " + scene);
                return 1;
            }
            // One frame runs before any command is read, so the loaded scene gets a frame even
            // when standard input is empty.
            EngineHost.Frame();
            string line;
            // The loop also stops at the end of standard input, when ReadLine gives null, and
            // after the quit command through the break below.
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without being echoed, so a
                // command file can hold comments.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                // Each command is echoed with a leading "> " before it runs, so its output follows
                // it in the log.
                Console.WriteLine("> " + line);
                // A failing command only prints its message and the loop goes on. For example, tap
                // 10 lacks its second number, so w[2] throws and "error: " plus the index message
                // is printed.
                try
                {
                    if (!Run(line))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            // Application.Quit is called only when the engine has not already asked to quit, so it
            // runs for a quit command or the end of input.
            if (!EngineHost.QuitRequested)
            {
                UnityEngine.Application.Quit();
            }
            Console.WriteLine("quit");
            return 0;
        }

        /// <summary>
        /// Parsed with the invariant culture, so 1.5 reads the same under any locale. 1,5 throws a
        /// FormatException, which Main reports as an error.
        /// </summary>
        private static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>One command; false ends the run.</summary>
        public static bool Run(string line)
        {
            // Splits on spaces only and drops empty pieces, so repeated spaces are fine. Main
            // passes only trimmed, non-empty lines, so w[0] exists when called from there.
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "wait":
                    EngineHost.Run(F(w[1]));
                    break;
                case "tap":
                    // A tap is a touch with no movement: Began and Ended at the same point, two
                    // frames in all.
                    Touch(new Vector2(F(w[1]), F(w[2])), Vector2.zero, 0);
                    break;
                case "drag":
                    // A drag moves over five frames. For example, drag 100 100 50 0 starts at
                    // (100,100), moves by (10,0) each frame and ends at (150,100), seven frames in
                    // all.
                    Touch(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), 5);
                    break;
                case "key":
                    // The key name is parsed ignoring case, so space and Space both give
                    // KeyCode.Space. An unknown name throws an ArgumentException, which Main
                    // reports.
                    Input.FeedKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    EngineHost.Frame();
                    break;
                case "call":
                    Call(w[1], w.Skip(2).ToArray());
                    break;
                case "press":
                    // Press, then one frame held, then release and click before a second frame, so
                    // handlers see the press on a frame of its own.
                    SendTo(w[1], "OnPress", true);
                    EngineHost.Frame();
                    SendTo(w[1], "OnPress", false);
                    SendTo(w[1], "OnClick", null);
                    EngineHost.Frame();
                    break;
                case "dragui":
                    // The two numbers form the drag delta passed as the OnDrag argument, and one
                    // frame runs after it.
                    SendTo(w[1], "OnDrag", new Vector2(F(w[2]), F(w[3])));
                    EngineHost.Frame();
                    break;
                case "spawn":
                    Type type = EngineHost.FindComponentType(w[1]);
                    // An unknown type name prints a line and spawns nothing, and no frame runs
                    // then.
                    if (type == null)
                    {
                        Console.WriteLine("no component type " + w[1]);
                        break;
                    }
                    EngineHost.Spawn(type);
                    EngineHost.Frame();
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                case "quit":
                    // False makes Main leave its loop.
                    return false;
                default:
                    Console.WriteLine("unknown command " + w[0]);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Feeds a touch that begins at the given point, moves by delta in moveFrames equal steps
        /// and ends where it stopped. One frame runs after each fed phase, so moveFrames + 2 frames
        /// run in all; Began and Ended carry a zero delta.
        /// </summary>
        private static void Touch(Vector2 at, Vector2 delta, int moveFrames)
        {
            Input.FeedTouch(at, Vector2.zero, TouchPhase.Began);
            EngineHost.Frame();
            // Guards the division: with zero move frames the step is zero and the loop below does
            // not run.
            Vector2 step = moveFrames > 0 ? delta / moveFrames : Vector2.zero;
            for (int i = 0; i < moveFrames; i++)
            {
                at += step;
                Input.FeedTouch(at, step, TouchPhase.Moved);
                EngineHost.Frame();
            }
            Input.FeedTouch(at, Vector2.zero, TouchPhase.Ended);
            EngineHost.Frame();
        }

        private static void Call(string target, string[] args)
        {
            // The target is split at its last dot, so Player.Fire gives component Player and
            // method Fire, and A.B.C gives A.B and C. With no dot, LastIndexOf gives -1 and
            // Substring throws, which Main reports as an error.
            int dot = target.LastIndexOf('.');
            Component c = EngineHost.FindLive(target.Substring(0, dot));
            if (c == null)
            {
                Console.WriteLine("no live " + target.Substring(0, dot));
                return;
            }
            // The remaining words go to the method as strings. A non-null result is printed with
            // its ToString, and a frame runs after the call but not when the component is missing.
            object result = EngineHost.CallMethod(c, target.Substring(dot + 1), args);
            if (result != null)
            {
                Console.WriteLine(result);
            }
            EngineHost.Frame();
        }

        private static void SendTo(string name, string message, object value)
        {
            // GameObject.Find returns only active objects, so a hidden object gives the "no active
            // object" line.
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Console.WriteLine("no active object " + name);
                return;
            }
            // UICamera's static touch state is filled in before the message, so handlers reading
            // it see touch 0 at the object's screen position and the last hit at the object
            // itself. The camera is the UICamera's own when one exists, else Camera.main.
            UICamera ui = UnityEngine.Object.FindObjectOfType<UICamera>();
            Camera cam = ui != null ? ui.camera : Camera.main;
            UICamera.currentTouchID = 0;
            UICamera.currentTouch = UICamera.GetTouch(0);
            UICamera.currentCamera = cam;
            // Without any camera the touch keeps whatever position it held before.
            if (cam != null)
            {
                UICamera.currentTouch.pos = cam.WorldToScreenPoint(go.transform.position);
            }
            RaycastHit hit = new RaycastHit();
            hit.point = go.transform.position;
            UICamera.lastHit = hit;
            // DontRequireReceiver lets the message reach an object with no handler without an
            // error. The value is passed as the argument, and it is null for OnClick.
            go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The active UI objects with their labels' text and sprites' names, the texts the last frame's OnGUI drew, then each active world object with a renderer in the main camera's view.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            // Time is written with two decimals in the invariant culture, for example time 3.50.
            sb.AppendLine("scene " + UnityEngine.Application.loadedLevelName + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
            foreach (GameObject go in EngineHost.AllObjects())
            {
                // Only roots active in the hierarchy start a tree. Below them ShowTree tests
                // activeSelf, which under an active parent means the same.
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    ShowTree(go.transform, 0, sb);
                }
            }
            // Each drawn rectangle is paired with its text, and only the rectangle's x and y are
            // printed.
            foreach (KeyValuePair<Rect, string> drawn in GUI.Drawn)
            {
                sb.AppendLine("gui at " + drawn.Key.x + "," + drawn.Key.y + ": " + drawn.Value);
            }
            Camera cam = Camera.main;
            if (cam != null)
            {
                sb.AppendLine("in view of " + cam.name + ":");
                foreach (Renderer r in UnityEngine.Object.FindObjectsOfType(typeof(Renderer)))
                {
                    Vector3 p = cam.WorldToScreenPoint(r.transform.position);
                    // A renderer is listed when it is enabled, in front of the camera (z > 0) and
                    // within the screen, edges included. With an 800 by 600 screen, a point at
                    // (800,600) is listed and one at (-1,50) is not.
                    if (r.enabled && p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height)
                    {
                        sb.AppendLine("  " + r.name + " at " + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y));
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes one line per object, indented two spaces per depth, after the name: labels as
        /// quoted text, sprites as "sprite" plus the sprite's name, and other components by type
        /// name, with Transform left out. For example, a child with a label reading Play and a
        /// BoxCollider gives two spaces, its name, two spaces, then "Play" BoxCollider.
        /// </summary>
        private static void ShowTree(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            List<string> parts = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
            {
                UILabel label = c as UILabel;
                UISprite sprite = c as UISprite;
                if (label != null)
                {
                    parts.Add("\"" + label.text + "\"");
                }
                else if (sprite != null)
                {
                    parts.Add("sprite " + sprite.spriteName);
                }
                else if (!(c is Transform))
                {
                    parts.Add(c.GetType().Name);
                }
            }
            sb.Append(' ', depth * 2).Append(go.name);
            if (parts.Count > 0)
            {
                sb.Append("  ").Append(string.Join(" ", parts));
            }
            sb.AppendLine();
            foreach (Transform child in t)
            {
                // Inactive children, and those EngineHost.IsBlank reports, are skipped together
                // with everything below them.
                if (child.gameObject.activeSelf && !EngineHost.IsBlank(child.gameObject))
                {
                    ShowTree(child, depth + 1, sb);
                }
            }
        }
    }
}
