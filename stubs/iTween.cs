// Stand-in for the iTween tweening plug-in: MoveTo, MoveAdd, ScaleTo and RotateTo in the forms the
// game's scripts call. A tween is a component on its target, so it advances only while the target
// is active; it runs over "time" seconds (1 when not given), ends exactly on its end value, then
// sends "oncomplete" to "oncompletetarget" (default: the target). A new tween of the same kind on
// the same object replaces the old one. Every ease is run as linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    private string m_kind;
    private Vector3 m_from;
    private Vector3 m_to;
    private float m_time;
    private float m_elapsed;
    private string m_onComplete;
    private GameObject m_onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    /// <summary>
    /// "position" is a world position.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", target.transform.position, (Vector3)args["position"], args);
    }

    public static void MoveAdd(GameObject target, Vector3 amount, float time)
    {
        MoveAdd(target, Hash("amount", amount, "time", time));
    }

    /// <summary>
    /// Adds "amount", or "x", "y" and "z", to the position.
    /// </summary>
    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Vector3 amount = args.Contains("amount") ? (Vector3)args["amount"] : Axes(args, Vector3.zero);
        Vector3 from = target.transform.position;
        Launch(target, "move", from, from + amount, args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.localScale;
        Launch(target, "scale", from, args.Contains("scale") ? (Vector3)args["scale"] : Axes(args, from), args);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    /// <summary>
    /// Turns localEulerAngles to "rotation", or to "x", "y" and "z" where given.
    /// </summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.localEulerAngles;
        Launch(target, "rotate", from, args.Contains("rotation") ? (Vector3)args["rotation"] : Axes(args, from), args);
    }

    private static Vector3 Axes(Hashtable args, Vector3 current)
    {
        return new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
    }

    private static float Number(Hashtable args, string key, float defaultValue)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : defaultValue;
    }

    private static void Launch(GameObject target, string kind, Vector3 from, Vector3 to, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.m_kind == kind)
            {
                Destroy(old);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.m_kind = kind;
        tween.m_from = from;
        tween.m_to = to;
        tween.m_time = Number(args, "time", 1f);
        tween.m_onComplete = args["oncomplete"] as string;
        tween.m_onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
    }

    private void Update()
    {
        m_elapsed += Time.deltaTime;
        float t = m_time > 0f ? Mathf.Min(1f, m_elapsed / m_time) : 1f;
        Vector3 value = t >= 1f ? m_to : Vector3.Lerp(m_from, m_to, t);
        if (m_kind == "move")
        {
            transform.position = value;
        }
        else if (m_kind == "scale")
        {
            transform.localScale = value;
        }
        else
        {
            transform.localEulerAngles = value;
        }
        if (t >= 1f)
        {
            Destroy(this);
            if (m_onComplete != null)
            {
                m_onCompleteTarget.SendMessage(m_onComplete);
            }
        }
    }
}
