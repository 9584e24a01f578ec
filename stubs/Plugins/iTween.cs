// Replacement for iTween: moves, rotates and scales objects for real on the scaled clock, one component a tween on the tweened object.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs each tween as its own iTween component. Unlike the iTween plugin, it knows only four ease
/// types and no loop type but pingPong. It reads only these keys: position, x, y, z, path,
/// rotation, amount, scale, time, easetype, looptype, islocal, orienttopath, oncomplete and
/// oncompleteparams. Keys such as delay, speed and oncompletetarget have no effect.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutCubic,
        easeInOutQuad,
        easeOutExpo
    }

    public enum LoopType
    {
        none,
        pingPong
    }

    private enum Kind
    {
        Move,
        Rotate,
        RotateBy,
        Scale
    }

    private Kind kind;
    private bool ready;
    private bool done;
    private bool isLocal;
    private bool orientToPath;
    private bool reverse;
    private float time;
    private float elapsed;
    private float applied;
    private EaseType ease;
    private LoopType loop;
    private Vector3 from;
    private Vector3 to;
    private Vector3[] path;
    private string onComplete;
    private object onCompleteParams;

    /// <summary>
    /// An odd last argument is dropped here, whereas the iTween plugin logs an error and returns
    /// null.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    // position, x, y, z or path (nodes gone through from where the object is), islocal, orienttopath.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = Flag(args, "islocal");
        Vector3 now = local ? target.transform.localPosition : target.transform.position;
        if (args.Contains("path"))
        {
            Vector3[] nodes = (Vector3[])args["path"];
            bool fromHere = nodes.Length == 0 || (nodes[0] - now).sqrMagnitude > 1e-10f;
            Vector3[] points = new Vector3[nodes.Length + (fromHere ? 1 : 0)];
            if (fromHere)
            {
                points[0] = now;
            }
            nodes.CopyTo(points, fromHere ? 1 : 0);
            Launch(target, Kind.Move, args, now, points[points.Length - 1], points);
            return;
        }
        Vector3 end = args.Contains("position") ? (Vector3)args["position"] : now;
        if (args.Contains("x"))
        {
            end.x = Number(args, "x");
        }
        if (args.Contains("y"))
        {
            end.y = Number(args, "y");
        }
        if (args.Contains("z"))
        {
            end.z = Number(args, "z");
        }
        Launch(target, Kind.Move, args, now, end, null);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    // rotation in euler degrees, each angle turned the short way; islocal.
    public static void RotateTo(GameObject target, Hashtable args)
    {
        bool local = Flag(args, "islocal");
        Vector3 now = local ? target.transform.localEulerAngles : target.transform.eulerAngles;
        Vector3 end = args.Contains("rotation") ? (Vector3)args["rotation"] : now;
        end = new Vector3(Near(now.x, end.x), Near(now.y, end.y), Near(now.z, end.z));
        Launch(target, Kind.Rotate, args, now, end, null);
    }

    // amount in whole turns about the object's own axes.
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Vector3 amount = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
        Launch(target, Kind.RotateBy, args, Vector3.zero, amount * 360f, null);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.localScale;
        Vector3 end = args.Contains("scale") ? (Vector3)args["scale"] : now;
        Launch(target, Kind.Scale, args, now, end, null);
    }

    // Stops every tween on target where it stands, without oncomplete.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.End();
        }
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args, Vector3 from, Vector3 to, Vector3[] path)
    {
        // A new tween replaces the one of its kind running on the object.
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (!old.done && Group(old.kind) == Group(kind))
            {
                old.End();
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = from;
        tween.to = to;
        tween.path = path;
        tween.time = args.Contains("time") ? Number(args, "time") : 1f;
        tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        tween.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tween.isLocal = Flag(args, "islocal");
        tween.orientToPath = Flag(args, "orienttopath");
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteParams = args["oncompleteparams"];
        tween.ready = true;
        if (tween.time <= 0f)
        {
            tween.Complete();
        }
    }

    private static int Group(Kind k)
    {
        return k == Kind.RotateBy ? (int)Kind.Rotate : (int)k;
    }

    void Update()
    {
        if (!ready)
        {
            // A copy made by Instantiate carries no tween.
            End();
            return;
        }
        if (done)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed + 0.0001f < time)
        {
            float p = elapsed / time;
            Apply(Ease(ease, reverse ? 1f - p : p));
        }
        else if (loop == LoopType.pingPong)
        {
            Apply(reverse ? 0f : 1f);
            reverse = !reverse;
            elapsed = Mathf.Max(0f, elapsed - time);
        }
        else
        {
            Complete();
        }
    }

    private void Complete()
    {
        Apply(1f);
        End();
        if (!string.IsNullOrEmpty(onComplete))
        {
            if (onCompleteParams != null)
            {
                gameObject.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void End()
    {
        done = true;
        Destroy(this);
    }

    // Puts the object at fraction e of the tween.
    private void Apply(float e)
    {
        Transform t = transform;
        switch (kind)
        {
            case Kind.Move:
                Vector3 pos = path != null ? PathPoint(e) : from + (to - from) * e;
                if (isLocal)
                {
                    t.localPosition = pos;
                }
                else
                {
                    t.position = pos;
                }
                if (orientToPath && path != null)
                {
                    Vector3 ahead = PathPoint(Mathf.Min(1f, e + 0.05f)) - pos;
                    if (ahead.sqrMagnitude > 1e-10f)
                    {
                        if (isLocal)
                        {
                            t.localRotation = Quaternion.LookRotation(ahead);
                        }
                        else
                        {
                            t.rotation = Quaternion.LookRotation(ahead);
                        }
                    }
                }
                break;
            case Kind.Rotate:
                Vector3 euler = from + (to - from) * e;
                if (isLocal)
                {
                    t.localEulerAngles = euler;
                }
                else
                {
                    t.eulerAngles = euler;
                }
                break;
            case Kind.RotateBy:
                t.Rotate(to * (e - applied));
                applied = e;
                break;
            case Kind.Scale:
                t.localScale = from + (to - from) * e;
                break;
        }
    }

    // A Catmull-Rom curve through the path's points, each section taking an equal share of the time.
    private Vector3 PathPoint(float e)
    {
        int n = path.Length;
        if (n == 1)
        {
            return path[0];
        }
        int sections = n - 1;
        int s = Mathf.Min((int)Math.Floor(e * sections), sections - 1);
        float u = e * sections - s;
        Vector3 b = path[s];
        Vector3 c = path[s + 1];
        Vector3 a = s > 0 ? path[s - 1] : b + (b - c);
        Vector3 d = s + 2 < n ? path[s + 2] : c + (c - b);
        return 0.5f * ((3f * b - a - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (c - a) * u + 2f * b);
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeOutCubic:
                t -= 1f;
                return t * t * t + 1f;
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            default:
                return 1f - (float)Math.Pow(2.0, -10.0 * t);
        }
    }

    // The angle nearest to from that points the same way as to.
    private static float Near(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return from + d;
    }

    private static bool Flag(Hashtable args, string key)
    {
        return args.Contains(key) && (bool)args[key];
    }

    private static float Number(Hashtable args, string key)
    {
        return Convert.ToSingle(args[key]);
    }
}
