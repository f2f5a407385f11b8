// Stand-in for the iTween tweening library: ScaleTo and ScaleFrom only. A tween is a component on
// the tweened object that changes its scale over game time, then sends "oncomplete" to
// "oncompletetarget" (by default the tweened object) and removes itself. Ease types are accepted;
// the scale moves linearly.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutBounce, easeInBack }

    Vector3 m_vFrom, m_vTo;
    float m_fTime, m_fPass;
    string m_strComplete;
    GameObject m_CompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Begin(target, args, target.transform.localScale, Scale(args, target.transform.localScale));
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 to = target.transform.localScale;
        Vector3 from = Scale(args, to);
        target.transform.localScale = from;
        Begin(target, args, from, to);
    }

    static Vector3 Scale(Hashtable args, Vector3 now)
    {
        if (args.ContainsKey("scale")) return (Vector3)args["scale"];
        return new Vector3(Get(args, "x", now.x), Get(args, "y", now.y), Get(args, "z", now.z));
    }

    static float Get(Hashtable args, string key, float value)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;
    }

    // A new tween replaces the one already running on the object, as in iTween.
    static void Begin(GameObject target, Hashtable args, Vector3 from, Vector3 to)
    {
        Destroy(target.GetComponent<iTween>());
        iTween tween = target.AddComponent<iTween>();
        tween.m_vFrom = from;
        tween.m_vTo = to;
        tween.m_fTime = Get(args, "time", 1);
        tween.m_strComplete = args["oncomplete"] as string;
        tween.m_CompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
    }

    void Update()
    {
        m_fPass += Time.deltaTime;
        transform.localScale = Vector3.Lerp(m_vFrom, m_vTo, m_fPass / m_fTime);
        if (m_fPass < m_fTime - 0.0001f)
            return;
        Destroy(this);
        if (m_strComplete != null)
            m_CompleteTarget.SendMessage(m_strComplete);
    }
}
