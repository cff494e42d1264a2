// Replacement for iTween: our own small replacement written from the callers in src/ (its Hashtable
// API only). Each call adds an iTween component to the target that waits "delay" seconds, then
// takes the start value and tweens over "time" seconds with "easetype", and removes itself at the
// end after sending "oncomplete" (with "oncompleteparams") to the target. A tween that starts
// stops the running tween of the same kind (move/scale/rotate) on the target. Positions and
// rotations are world values.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInSine, easeOutSine, easeInOutSine, easeInBack, easeOutBack, easeOutExpo, linear }

    private enum Kind { Move, Scale, Rotate, Value }

    private Kind kind;
    private Hashtable args;
    private float time;
    private float delay;
    private EaseType easeType = EaseType.easeOutExpo;   // iTween's default
    private bool running;
    private float elapsed;
    private Vector3 startVector;
    private Vector3 endVector;
    private Vector3[] path;
    private float fromValue;
    private float toValue;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>
    /// Jumps to "scale" now and tweens back to the current scale.
    /// </summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 current = target.transform.localScale;
        target.transform.localScale = (Vector3)args["scale"];
        args["scale"] = current;
        Launch(target, args, Kind.Scale);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    /// <summary>
    /// Multiplies the scale (taken when the tween starts) by "amount".
    /// </summary>
    public static void ScaleBy(GameObject target, Hashtable args)
    {
        args["scaleby"] = true;
        Launch(target, args, Kind.Scale);
    }

    /// <summary>
    /// Moves to "position", or along the curve through the points of "path".
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    /// <summary>
    /// Turns to the euler angles "rotation", each angle the short way round.
    /// </summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate);
    }

    /// <summary>
    /// Sends "onupdate" with a float running from "from" to "to" to "onupdatetarget" each frame.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value);
    }

    /// <summary>
    /// Stops every tween on the target where it is.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.Finish(false);
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        if (args.Contains("easetype"))
            tween.easeType = (EaseType)args["easetype"];
    }

    private void Update()
    {
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
                return;
            Begin();
        }
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(Ease(t));
        if (t >= 1f)
            Finish(true);
    }

    private void Begin()
    {
        running = true;
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.running && other.kind == kind && kind != Kind.Value)
                other.Finish(false);
        switch (kind)
        {
            case Kind.Move:
                startVector = transform.position;
                if (args.Contains("path"))
                {
                    path = (Vector3[])args["path"];
                    endVector = path[path.Length - 1];
                }
                else
                    endVector = (Vector3)args["position"];
                break;
            case Kind.Scale:
                startVector = transform.localScale;
                endVector = args.Contains("scaleby") ? Vector3.Scale(startVector, (Vector3)args["amount"]) : (Vector3)args["scale"];
                break;
            case Kind.Rotate:
                startVector = transform.eulerAngles;
                endVector = (Vector3)args["rotation"];
                break;
            case Kind.Value:
                fromValue = Convert.ToSingle(args["from"]);
                toValue = Convert.ToSingle(args["to"]);
                break;
        }
    }

    private void Apply(float e)
    {
        switch (kind)
        {
            case Kind.Move:
                transform.position = path != null ? PointOnPath(path, e) : Vector3.LerpUnclamped(startVector, endVector, e);
                break;
            case Kind.Scale:
                transform.localScale = Vector3.LerpUnclamped(startVector, endVector, e);
                break;
            case Kind.Rotate:
                transform.eulerAngles = new Vector3(LerpAngle(startVector.x, endVector.x, e), LerpAngle(startVector.y, endVector.y, e), LerpAngle(startVector.z, endVector.z, e));
                break;
            case Kind.Value:
                ((GameObject)args["onupdatetarget"]).SendMessage((string)args["onupdate"], fromValue + (toValue - fromValue) * e, SendMessageOptions.DontRequireReceiver);
                break;
        }
    }

    private void Finish(bool completed)
    {
        running = false;
        enabled = false;
        Destroy(this);
        if (completed && args.Contains("oncomplete"))
        {
            if (args.Contains("oncompleteparams"))
                gameObject.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
            else
                gameObject.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
        }
    }

    private float Ease(float t)
    {
        const float back = 1.70158f;
        switch (easeType)
        {
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
            case EaseType.easeOutBack: t -= 1f; return t * t * ((back + 1f) * t + back) + 1f;
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            default: return t;
        }
    }

    private static float LerpAngle(float a, float b, float t)
    {
        float delta = ((b - a) % 360f + 540f) % 360f - 180f;
        return a + delta * t;
    }

    /// <summary>
    /// A point on the Catmull-Rom curve through the points (each stretch between two points gets
    /// an equal share of t; the ends are extended straight).
    /// </summary>
    private static Vector3 PointOnPath(Vector3[] points, float t)
    {
        if (points.Length == 1)
            return points[0];
        int sections = points.Length - 1;
        float scaled = Mathf.Clamp01(t) * sections;
        int i = Math.Min((int)scaled, sections - 1);
        float u = scaled - i;
        Vector3 p1 = points[i];
        Vector3 p2 = points[i + 1];
        Vector3 p0 = i > 0 ? points[i - 1] : p1 - (p2 - p1);
        Vector3 p3 = i + 2 < points.Length ? points[i + 2] : p2 + (p2 - p1);
        return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }
}
