/*
 * Animates a laser-style line from a point under TopAnchor's screen position to a target, then
 * fades in BottomSprite at the target's screen position. A caller starts it with the four-argument
 * DrawMyLine, which stores timing and width, clears old lines and sets state 0. Update then steps
 * a small state machine each frame. With two points the line grows on this object's LineRenderer;
 * otherwise it grows in two segments, the second on lineRender2, each given a share of drawTime.
 * GetPos and GetThreePos build the points by raycasting against a plane in front of the main
 * camera, and they also move BottomAnchor.
 */
using UnityEngine;

public class DrawLine : MonoBehaviour
{
    public LineRenderer lineRender2;
    public UIAnchor TopAnchor;
    public UIAnchor BottomAnchor;
    public UISprite BottomSprite;
    public Transform BottomTransform;

    /// <summary>
    /// Delay in seconds before drawing starts, counted down in state 0.
    /// </summary>
    private float showlaserTime = 0;
    /// <summary>
    /// Holds the line width that is passed to the LineRenderer calls; it is not a duration.
    /// </summary>
    private float lineTime = 0.004f;
    /// <summary>
    /// Total seconds the line takes to grow; with two segments it is split into lineTime1 and
    /// lineTime2.
    /// </summary>
    private float drawTime = 2f;

    /// <summary>
    /// Progress value reused by every state: 0 to 1 of a segment while drawing, then BottomSprite's
    /// alpha during the fade.
    /// </summary>
    private float first_time;
    private float lineTime1;
    private float lineTime2;
    /// <summary>
    /// -1 before the first start call; 0 waiting, 1 drawing one segment, 4 and 5 drawing the first
    /// and second of two segments, 2 fading in BottomSprite, 3 finished or aborted. Update has no
    /// case for -1 or 3, so nothing happens in them.
    /// </summary>
    private int state = -1;
    /// <summary>
    /// 2 selects the single-segment path; any other value selects the two-segment path.
    /// </summary>
    private int posCount = 2;
    /// <summary>
    /// Scratch array handed to DrawMyLine each frame; only its first two entries are set.
    /// </summary>
    Vector3[] linePoints = new Vector3[3];

    private LineRenderer lineRenderer;
    private Transform m_Trans;
    /// <summary>
    /// Points computed once when state 0 ends and then read by the drawing states.
    /// </summary>
    private Vector3[] poss;
    // Use this for initialization
    void Start()
    {
        ChangeLayer();
    }
    /// <summary>
    /// Puts this GameObject on layer 0 if it sits on any other layer.
    /// </summary>
    void ChangeLayer()
    {
        if (gameObject.layer != 0)
        {
            gameObject.layer = 0;
        }
    }
    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case 0:
                showlaserTime -= Time.deltaTime;
                // When the delay runs out the points are computed once, using the camera transform
                // captured by the start call.
                if (showlaserTime <= 0)
                {
                    state = 1;
                    first_time = 0;
                    // Two-segment path: a failed raycast ends the effect in state 3 before
                    // anything is drawn.
                    if (posCount != 2)
                    {
                        state = 4;
                        poss = GetThreePos();
                        if (poss == null)
                        {
                            state = 3;
                            return;
                        }
                        float first2Second = Vector3.Magnitude(poss[0] - poss[1]);
                        float Second2Thrid = Vector3.Magnitude(poss[1] - poss[2]);
                        // Each segment gets time in proportion to its length, so the tip moves at
                        // a steady speed. Example: lengths 3 and 1 with drawTime 2 give rate 0.75,
                        // lineTime1 1.5 and lineTime2 0.5.
                        float rate = first2Second / (first2Second + Second2Thrid);

                        lineTime1 = drawTime * rate;
                        lineTime2 = drawTime - lineTime1;
                    }
                    else
                    {
                        poss = GetPos();
                        if (poss == null)
                        {
                            state = 3;
                            return;
                        }
                    }
                }
                break;
            case 1:
                // Dividing by drawTime makes progress reach 1 after drawTime seconds. Vector3.Lerp
                // clamps its factor, so overshooting 1 on the last frame still ends exactly at
                // poss[1].
                first_time += Time.deltaTime / drawTime;
                linePoints[0] = poss[0];
                linePoints[1] = Vector3.Lerp(poss[0], poss[1], first_time);
                DrawMyLine(linePoints, posCount, lineTime);
                if (first_time >= 1)
                {
                    state = 2;
                    first_time = 0;
                    // The sprite is hidden before state 2 starts fading it in.
                    BottomSprite.alpha = 0;

                }
                break;
            case 2:
                // Alpha rises by 0.5 per second and is capped at 0.5, so the fade lasts about one
                // second and then stops in state 3.
                first_time += Time.deltaTime * 0.5f;
                if (first_time > 0.5f)
                {
                    state = 3;
                    first_time = 0.5f;
                }
                BottomSprite.alpha = first_time;
                break;
            case 4:
                first_time += Time.deltaTime / lineTime1;
                linePoints[0] = poss[0];
                linePoints[1] = Vector3.Lerp(poss[0], poss[1], first_time);
                // The first segment always uses two points on this object's own LineRenderer.
                DrawMyLine(linePoints, 2, lineTime);
                if (first_time >= 1)
                {
                    state = 5;
                    first_time = 0;
                }
                break;
            case 5:
                first_time += Time.deltaTime / lineTime2;
                linePoints[0] = poss[1];
                linePoints[1] = Vector3.Lerp(poss[1], poss[2], first_time);
                // The second segment goes on lineRender2, leaving the first segment drawn on the
                // other renderer.
                DrawMyLine(lineRender2, linePoints, 2, lineTime);
                if (first_time >= 1)
                {
                    state = 2;
                    first_time = 0;
                    BottomSprite.alpha = 0;

                }
                break;

        }
    }

    public Vector3[] GetPos()
    {
        float enter;
        // The plane faces the camera 0.58 units ahead of it. The ray passes through the viewport
        // centre plus TopAnchor's relative offset, so the start point lies under that anchor.
        Plane plane_ = new Plane(-m_Trans.forward, m_Trans.forward * 0.58f + m_Trans.position);
        Ray ray = Camera.main.ViewportPointToRay(new Vector2(TopAnchor.relativeOffset.x + 0.5f, 0.5f + TopAnchor.relativeOffset.y));
        if (plane_.Raycast(ray, out enter))
        {
            Vector3[] poss = new Vector3[posCount];
            Vector3 pos = ray.GetPoint(enter);
            Transform tt = SingletonUnity<MenuUIManager>.Instance.WeaponObject.transform;
            // The end point is the weapon object's position moved 0.08 units back along its
            // forward axis.
            Vector3 targetPos = tt.position - tt.transform.forward * 0.08f;
            poss[1] = targetPos;

            poss[0] = pos;


            Vector2 viewPort = Camera.main.WorldToScreenPoint(targetPos);
            // Converts the target's screen pixels to an offset from the screen centre in screen
            // fractions, placing BottomAnchor over the target. For example, pixel (960, 270) on a
            // 1920x1080 screen gives (0, -0.25).
            BottomAnchor.relativeOffset = new Vector2(viewPort.x / Screen.width - 0.5f, viewPort.y / Screen.height - 0.5f);

            return poss;
        }

        // Returns null when the ray does not hit the plane; Update then goes to state 3.
        return null;
    }
    public Vector3[] GetThreePos()
    {
        float enter;
        // Same construction as GetPos, but with the plane 0.65 units ahead and the end point at
        // BottomTransform.
        Plane plane_ = new Plane(-m_Trans.forward, m_Trans.forward * 0.65f + m_Trans.position);
        Ray ray = Camera.main.ViewportPointToRay(new Vector2(TopAnchor.relativeOffset.x + 0.5f, 0.5f + TopAnchor.relativeOffset.y));
        if (plane_.Raycast(ray, out enter))
        {
            Vector3[] poss = new Vector3[posCount];
            Vector3 pos = ray.GetPoint(enter);
            Vector3 Center = BottomTransform.position;
            poss[2] = Center;
            poss[1] = (poss[0] + poss[1]) * 0.5f;
            poss[0] = pos;


            // A second ray through a viewport point 0.05 lower is cast at the same plane. When it
            // hits, that point becomes the middle point, so the line bends just below the start.
            ray = Camera.main.ViewportPointToRay(new Vector2(TopAnchor.relativeOffset.x + 0.5f, 0.45f + TopAnchor.relativeOffset.y));
            if (plane_.Raycast(ray, out enter))
            {
                poss[1] = ray.GetPoint(enter);
            }
            Vector2 viewPort = Camera.main.WorldToScreenPoint(Center);
            BottomAnchor.relativeOffset = new Vector2(viewPort.x / Screen.width - 0.5f, viewPort.y / Screen.height - 0.5f);
            return poss;
        }
        return null;
    }
    /// <summary>
    /// Starts a new run: stores width, point count, delay and duration, captures the main camera
    /// transform and resets to state 0. CloseLiner then clears any line left from an earlier run.
    /// </summary>
    public void DrawMyLine(int count, float Width, float showTime, float draw)
    {
        showlaserTime = showTime;
        lineTime = Width;
        posCount = count;
        drawTime = draw;
        m_Trans = Camera.main.transform;
        state = 0;
        first_time = 0;
        CloseLiner();


    }

    public void DrawMyLine(Vector3[] pos, int count, float Width)
    {
        // The LineRenderer on this GameObject is looked up on first use and cached.
        if (lineRenderer == null)
        {
            lineRenderer = this.GetComponent<LineRenderer>();
        }
        lineRenderer.SetWidth(Width, Width);
        lineRenderer.SetVertexCount(count);
        // pos must hold at least count entries.
        for (int i = 0; i < count; i++)
        {
            lineRenderer.SetPosition(i, pos[i]);
        }
    }
    /// <summary>
    /// Same drawing steps applied to a given renderer, which is not cached and must not be null.
    /// </summary>
    public void DrawMyLine(LineRenderer line, Vector3[] pos, int count, float Width)
    {
        line.SetWidth(Width, Width);
        line.SetVertexCount(count);
        for (int i = 0; i < count; i++)
        {
            line.SetPosition(i, pos[i]);
        }
    }

    /// <summary>
    /// Hides both lines by setting their vertex counts to zero, moves their GameObjects to layer 0
    /// and makes BottomSprite transparent. BottomSprite must be assigned, while either renderer may
    /// be null.
    /// </summary>
    public void CloseLiner()
    {
        if (lineRenderer != null)
        {
            lineRenderer.SetVertexCount(0);
            lineRenderer.gameObject.layer = 0;
        }
        if (lineRender2 != null)
        {
            lineRender2.SetVertexCount(0);
            lineRender2.gameObject.layer = 0;
        }
        BottomSprite.alpha = 0;

    }
}
