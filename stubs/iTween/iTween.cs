// Stand-in for iTween (the tweening script): each call adds an iTween component to the object, which
// moves, turns, scales, fades or turns it to look at a point over time on the frame loop, then sends its
// "oncomplete" message (with "oncompleteparams") to "oncompletetarget" or to its own object. A path is
// followed point to point. The camera fade draws nothing here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInCubic,
        easeOutCubic
    }

    public enum NamedValueColor
    {
        _TintColor
    }

    enum Kind
    {
        MoveTo,
        MoveBy,
        RotateTo,
        RotateBy,
        ScaleTo,
        FadeTo,
        LookTo
    }

    Kind kind;
    Hashtable args;
    float elapsed;
    float duration;
    bool running;
    List<Vector3> points;
    float pathLength;
    Vector3 from;
    Vector3 to;
    Renderer[] faded;
    float[] fromAlpha;

    #region Calls

    /// <summary>The arguments as name/value pairs; names are matched without regard to case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // A trailing key with no value is dropped here. The real iTween.Hash logs an error for an
        // odd count and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
    public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, Kind.RotateTo, Hash("rotation", rotation, "time", time)); }

    /// <summary>The amount is in whole turns (1 is 360 degrees).</summary>
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
    public static void RotateBy(GameObject target, Vector3 amount, float time) { RotateBy(target, Hash("amount", amount, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.FadeTo, args); }
    public static void LookTo(GameObject target, Hashtable args) { Launch(target, Kind.LookTo, args); }

    public static void CameraFadeTo(float amount, float time)
    {
    }

    /// <summary>One frame's step of a value towards a target, at a speed per second.</summary>
    public static float FloatUpdate(float currentValue, float targetValue, float speed)
    {
        return currentValue + (targetValue - currentValue) * speed * Time.deltaTime;
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        // Each call adds another component and leaves earlier tweens of the same kind running. The
        // real iTween runs a conflict check against running tweens of the same type on the object,
        // which this stub lacks.
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    #endregion

    T Arg<T>(string name, T otherwise)
    {
        return args.Contains(name) ? (T)Convert.ChangeType(args[name], typeof(T)) : otherwise;
    }

    /// <summary>A vector argument, or its x, y and z given one by one over the base value.</summary>
    Vector3 VectorArg(string name, Vector3 baseValue)
    {
        if (args[name] is Vector3)
        {
            return (Vector3)args[name];
        }
        if (args[name] is Transform)
        {
            return ((Transform)args[name]).position;
        }
        return new Vector3(Arg("x", baseValue.x), Arg("y", baseValue.y), Arg("z", baseValue.z));
    }

    bool Local
    {
        get { return Arg("islocal", false); }
    }

    void Begin()
    {
        Transform t = transform;
        float distance;
        switch (kind)
        {
            case Kind.MoveTo:
            case Kind.MoveBy:
                from = Local ? t.localPosition : t.position;
                points = new List<Vector3> { from };
                if (args["path"] is Vector3[])
                {
                    if (!Arg("movetopath", true))
                    {
                        points.Clear();
                    }
                    points.AddRange((Vector3[])args["path"]);
                }
                else if (kind == Kind.MoveTo)
                {
                    points.Add(VectorArg("position", from));
                }
                else
                {
                    Vector3 amount = VectorArg("amount", Vector3.zero);
                    bool world = args["space"] is Space && (Space)args["space"] == Space.World;
                    points.Add(from + (world ? amount : t.TransformDirection(amount)));
                }
                pathLength = 0;
                for (int i = 1; i < points.Count; i++)
                {
                    pathLength += Vector3.Distance(points[i - 1], points[i]);
                }
                distance = pathLength;
                break;
            case Kind.RotateTo:
                from = t.eulerAngles;
                to = VectorArg("rotation", from);
                distance = (to - from).magnitude;
                break;
            case Kind.RotateBy:
                from = Vector3.zero;
                to = VectorArg("amount", Vector3.zero) * 360;
                distance = to.magnitude;
                break;
            case Kind.ScaleTo:
                from = t.localScale;
                to = VectorArg("scale", from);
                distance = (to - from).magnitude;
                break;
            case Kind.LookTo:
                from = t.eulerAngles;
                to = Quaternion.LookRotation(VectorArg("looktarget", t.position) - t.position).eulerAngles;
                // Only a "y" axis is honoured here; the real LookTo can also restrict the turn to
                // "x" or "z".
                if (Arg("axis", "") == "y")
                {
                    to = new Vector3(from.x, to.y, from.z);
                }
                distance = (to - from).magnitude;
                break;
            default:
                faded = GetComponentsInChildren<Renderer>();
                fromAlpha = Array.ConvertAll(faded, r => TintOf(r).a);
                distance = 1;
                break;
        }
        duration = args.Contains("speed") ? distance / Arg("speed", 1f) : Arg("time", 1f);
        running = true;
    }

    Color TintOf(Renderer r)
    {
        return args.Contains("NamedColorValue") ? r.material.GetColor(args["NamedColorValue"].ToString()) : r.material.color;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (!running)
        {
            if (elapsed < Arg("delay", 0f))
            {
                return;
            }
            elapsed = 0;
            Begin();
        }
        float done = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
        Apply(Ease(done));
        if (done >= 1)
        {
            enabled = false;
            Destroy(this);
            if (args.Contains("oncomplete"))
            {
                GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
                target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    float Ease(float t)
    {
        // Without an easetype the ease is linear here, while the real iTween defaults to
        // easeOutExpo. This stub also has only three ease types.
        EaseType ease = args["easetype"] is EaseType ? (EaseType)args["easetype"] : EaseType.linear;
        return ease == EaseType.easeInCubic ? t * t * t : ease == EaseType.easeOutCubic ? 1 - (1 - t) * (1 - t) * (1 - t) : t;
    }

    void Apply(float t)
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.MoveTo:
            case Kind.MoveBy:
                Vector3 previous = Local ? tr.localPosition : tr.position;
                Vector3 position = PointAlong(t);
                if (Local)
                {
                    tr.localPosition = position;
                }
                else
                {
                    tr.position = position;
                }
                if ((Arg("orienttopath", false) || args.Contains("lookahead")) && position != previous)
                {
                    tr.rotation = Quaternion.LookRotation(position - previous);
                }
                break;
            case Kind.RotateTo:
            case Kind.LookTo:
                tr.eulerAngles = from + Turn(from, to) * t;
                break;
            case Kind.RotateBy:
                Vector3 turned = to * t;
                tr.Rotate(turned - from);
                from = turned;
                break;
            case Kind.ScaleTo:
                tr.localScale = from + (to - from) * t;
                break;
            default:
                float alpha = Arg("alpha", 0f);
                for (int i = 0; i < faded.Length; i++)
                {
                    Color c = TintOf(faded[i]);
                    c.a = fromAlpha[i] + (alpha - fromAlpha[i]) * t;
                    if (args.Contains("NamedColorValue"))
                    {
                        faded[i].material.SetColor(args["NamedColorValue"].ToString(), c);
                    }
                    else
                    {
                        faded[i].material.color = c;
                    }
                }
                break;
        }
    }

    /// <summary>The point at a share of the way along the path.</summary>
    Vector3 PointAlong(float t)
    {
        // Moves by length along straight segments between the points. The real iTween moves along
        // a Catmull-Rom curve through the path points.
        float left = pathLength * t;
        for (int i = 1; i < points.Count; i++)
        {
            float length = Vector3.Distance(points[i - 1], points[i]);
            if (left <= length && length > 0)
            {
                return Vector3.Lerp(points[i - 1], points[i], left / length);
            }
            left -= length;
        }
        return points[points.Count - 1];
    }

    /// <summary>The shortest turn from one set of Euler angles to another.</summary>
    static Vector3 Turn(Vector3 a, Vector3 b)
    {
        Vector3 d = b - a;
        return new Vector3(Mathf.Repeat(d.x + 180, 360) - 180, Mathf.Repeat(d.y + 180, 360) - 180, Mathf.Repeat(d.z + 180, 360) - 180);
    }
}
