// Stand-in for iTween: MoveTo / RotateTo add an iTween component to the target that eases its
// position or rotation to the value given over "time" seconds; Stop ends the tweens of an object.
// Options come in a Hashtable whose keys are read without regard to case.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutQuad,
        easeOutExpo,
    }

    const string Move = "move";
    const string Rotate = "rotate";

    string type;
    Hashtable args;
    bool isLocal;
    float time = 1f;
    EaseType easeType = EaseType.easeOutExpo;
    bool running;
    bool stopped;
    float runningTime;
    Vector3 start;
    Vector3 end;

    /// <summary>Moves to "position" (world, or local with "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Move, args);
    }

    /// <summary>Rotates to the Euler angles "rotation" the shortest way round each axis.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Rotate, args);
    }

    /// <summary>Ends every tween running on the object where it stands.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        iTween[] tweens = target.GetComponents<iTween>();
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].Dispose();
        }
    }

    static void Launch(GameObject target, string type, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        // The caller may clear or reuse its table, so the options are copied now.
        Hashtable copy = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            copy[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        // A new tween of a kind replaces the one of that kind already on the object.
        iTween[] tweens = target.GetComponents<iTween>();
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].type == type)
            {
                tweens[i].Dispose();
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = copy;
        if (copy.Contains("time"))
        {
            tween.time = Convert.ToSingle(copy["time"]);
        }
        if (copy.Contains("easetype"))
        {
            tween.easeType = (EaseType)copy["easetype"];
        }
        if (copy.Contains("islocal"))
        {
            tween.isLocal = (bool)copy["islocal"];
        }
    }

    void Dispose()
    {
        if (stopped)
        {
            return;
        }
        stopped = true;
        running = false;
        Destroy(this);
    }

    /// <summary>Takes the start values when the tween begins, so later moves before it count.</summary>
    void Start()
    {
        if (stopped || args == null)
        {
            return;
        }
        Transform t = transform;
        if (type == Move)
        {
            if (!args.Contains("position"))
            {
                Dispose();
                return;
            }
            start = isLocal ? t.localPosition : t.position;
            end = (Vector3)args["position"];
        }
        else
        {
            if (!args.Contains("rotation"))
            {
                Dispose();
                return;
            }
            start = isLocal ? t.localEulerAngles : t.eulerAngles;
            Vector3 r = (Vector3)args["rotation"];
            end = new Vector3(NearestAngle(start.x, r.x), NearestAngle(start.y, r.y), NearestAngle(start.z, r.z));
        }
        runningTime = 0f;
        running = true;
    }

    void Update()
    {
        if (!running || stopped)
        {
            return;
        }
        runningTime += Time.deltaTime;
        bool done = time <= 0f || runningTime >= time;
        Vector3 value;
        if (done)
        {
            value = end;
        }
        else
        {
            float p = Ease(runningTime / time);
            value = new Vector3(start.x + (end.x - start.x) * p, start.y + (end.y - start.y) * p, start.z + (end.z - start.z) * p);
        }
        Apply(value);
        if (done)
        {
            Dispose();
        }
    }

    void Apply(Vector3 value)
    {
        Transform t = transform;
        if (type == Move)
        {
            if (isLocal)
            {
                t.localPosition = value;
            }
            else
            {
                t.position = value;
            }
        }
        else
        {
            if (isLocal)
            {
                t.localEulerAngles = value;
            }
            else
            {
                t.eulerAngles = value;
            }
        }
    }

    float Ease(float p)
    {
        switch (easeType)
        {
            case EaseType.easeOutQuad:
                return p * (2f - p);
            default:
                return 1f - (float)Math.Pow(2.0, -10.0 * p);
        }
    }

    /// <summary>The angle equal to 'to' (mod 360) that lies within 180 degrees of 'from'.</summary>
    static float NearestAngle(float from, float to)
    {
        float diff = Mathf.Repeat(to - from + 180f, 360f) - 180f;
        return from + diff;
    }
}
