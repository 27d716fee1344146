// Stand-in for NGUI's UICamera: turns the touches into NGUI events. A touch is cast against the
// colliders the event cameras see (their eventReceiverMask); the object hit gets OnPress(true) when
// the touch begins, OnDrag(delta) while it moves, OnPress(false) when it ends and OnClick if it
// ends over the same object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    /// <summary>State of one touch (or the mouse, id -1).</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public ClickNotification clickNotification = ClickNotification.Always;
        internal Vector2 delta;
        internal Vector2 totalDelta;
        internal GameObject current;
        internal GameObject pressed;
        internal Camera pressedCam;
    }

    // Movement in pixels after which a BasedOnDelta touch no longer clicks.
    const float TouchDragThreshold = 40f;

    /// <summary>The event camera of the event being sent; null outside event processing.</summary>
    public static UICamera current;
    /// <summary>The camera of the last hit (or of the pressed object while it is dragged).</summary>
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -1;
    public static RaycastHit lastHit;

    static readonly List<UICamera> list = new List<UICamera>();
    static readonly Dictionary<int, MouseOrTouch> touches = new Dictionary<int, MouseOrTouch>();

    /// <summary>Layers whose colliders get events; 0 stops this camera's events.</summary>
    public LayerMask eventReceiverMask = -1;

    /// <summary>The state of that touch, created on first request.</summary>
    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch t;
        if (!touches.TryGetValue(id, out t))
        {
            t = new MouseOrTouch();
            touches[id] = t;
        }
        return t;
    }

    /// <summary>
    /// True when NGUI holds that touch: it was pressed on a UI collider, or (not seen yet) it is
    /// over one now.
    /// </summary>
    public static bool UseTouch(int fingerId)
    {
        MouseOrTouch t;
        if (touches.TryGetValue(fingerId, out t))
        {
            return t.pressed != null;
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId == fingerId)
            {
                RaycastHit hit;
                UICamera cam;
                return Raycast(touch.position, out hit, out cam);
            }
        }
        return false;
    }

    void OnEnable()
    {
        list.Add(this);
        list.Sort(delegate(UICamera a, UICamera b) { return Depth(b).CompareTo(Depth(a)); });
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    static float Depth(UICamera c)
    {
        Camera cam = c.camera;
        return cam != null ? cam.depth : 0f;
    }

    /// <summary>The first event camera (highest depth) handles the touches for all of them.</summary>
    void Update()
    {
        if (list.Count == 0 || list[0] != this)
        {
            return;
        }
        current = this;
        for (int i = 0; i < Input.touchCount; i++)
        {
            ProcessTouch(Input.GetTouch(i));
        }
        current = null;
    }

    void ProcessTouch(Touch touch)
    {
        currentTouchID = touch.fingerId;
        MouseOrTouch t = GetTouch(touch.fingerId);
        currentTouch = t;
        bool began = touch.phase == TouchPhase.Began;
        bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
        if (began)
        {
            t.pos = touch.position;
            t.delta = Vector2.zero;
            t.totalDelta = Vector2.zero;
            t.clickNotification = ClickNotification.Always;
        }
        else
        {
            t.delta = touch.position - t.pos;
            t.pos = touch.position;
            t.totalDelta += t.delta;
        }

        RaycastHit hit;
        UICamera cam;
        current = this;
        t.current = null;
        if (Raycast(t.pos, out hit, out cam))
        {
            lastHit = hit;
            current = cam;
            currentCamera = cam.camera;
            t.current = hit.collider.gameObject;
        }

        if (began)
        {
            t.pressed = t.current;
            t.pressedCam = currentCamera;
            Notify(t.pressed, "OnPress", true);
        }
        else if (t.pressed != null && t.delta != Vector2.zero)
        {
            currentCamera = t.pressedCam;
            if (t.clickNotification == ClickNotification.BasedOnDelta && t.totalDelta.magnitude > TouchDragThreshold)
            {
                t.clickNotification = ClickNotification.None;
            }
            Notify(t.pressed, "OnDrag", t.delta);
        }

        if (ended)
        {
            if (t.pressed != null)
            {
                currentCamera = t.pressedCam;
                Notify(t.pressed, "OnPress", false);
                if (touch.phase == TouchPhase.Ended && t.pressed == t.current && t.clickNotification != ClickNotification.None)
                {
                    Notify(t.pressed, "OnClick", null);
                }
            }
            touches.Remove(touch.fingerId);
        }
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        if (arg == null)
        {
            go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Casts the screen point through each event camera, highest depth first. Among the colliders
    /// hit, the one whose widgets have the highest depth wins, then the nearest.
    /// </summary>
    static bool Raycast(Vector2 pos, out RaycastHit best, out UICamera bestCam)
    {
        best = new RaycastHit();
        bestCam = null;
        for (int i = 0; i < list.Count; i++)
        {
            UICamera uc = list[i];
            Camera cam = uc.camera;
            if (cam == null || !uc.enabled || !cam.enabled || !uc.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (pos.x < 0f || pos.y < 0f || pos.x > cam.pixelWidth || pos.y > cam.pixelHeight)
            {
                continue;
            }
            int mask = cam.cullingMask & uc.eventReceiverMask;
            Ray ray = cam.ScreenPointToRay(pos);
            RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction, cam.farClipPlane - cam.nearClipPlane, mask);
            int bestDepth = int.MinValue;
            bool found = false;
            for (int h = 0; h < hits.Length; h++)
            {
                int d = RaycastDepth(hits[h].collider.gameObject);
                if (!found || d > bestDepth || (d == bestDepth && hits[h].distance < best.distance))
                {
                    best = hits[h];
                    bestDepth = d;
                    found = true;
                }
            }
            if (found)
            {
                bestCam = uc;
                return true;
            }
        }
        return false;
    }

    /// <summary>Depth of the object's widget, else the highest depth of the widgets under it.</summary>
    static int RaycastDepth(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            return w.depth;
        }
        int depth = int.MinValue;
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widgets.Length; i++)
        {
            depth = Mathf.Max(depth, widgets[i].depth);
        }
        return depth;
    }

    /// <summary>The camera of the first event camera that draws the given layer mask.</summary>
    internal static Camera FindCameraForLayer(int mask)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Camera cam = list[i].camera;
            if (cam != null && (cam.cullingMask & mask) != 0)
            {
                return cam;
            }
        }
        return null;
    }
}
