// Stand-in for the iTween plug-in: MoveTo and ScaleTo run on the engine's clock as a component
// of the moved object, end on the target value and then send oncomplete by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool scale;
    bool started;
    Vector3 from;
    Vector3 to;
    float begin;
    float time;
    float speed = -1;
    string ease = "linear";
    string oncomplete;
    object oncompleteparams;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    public static void Stop(GameObject target)
    {
        target.components.RemoveAll(c => c is iTween);
    }

    static void Launch(GameObject target, Hashtable args, bool scale)
    {
        iTween t = target.AddComponent<iTween>();
        t.scale = scale;
        t.to = scale ? (Vector3)args["scale"] : target.transform.localPosition;
        if (!scale && args.ContainsKey("position"))
        {
            t.to = (Vector3)args["position"];
        }
        if (!scale && args.ContainsKey("y"))
        {
            t.to.y = Convert.ToSingle(args["y"]);
        }
        t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
        if (args.ContainsKey("speed"))
        {
            t.speed = Convert.ToSingle(args["speed"]);
        }
        t.begin = Engine.clock + (args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0);
        t.ease = args.ContainsKey("easetype") ? (string)args["easetype"] : "easeOutExpo";
        t.oncomplete = args["oncomplete"] as string;
        t.oncompleteparams = args["oncompleteparams"];
    }

    internal override bool Busy
    {
        get { return true; }
    }

    Vector3 Value
    {
        get { return scale ? transform.localScale : transform.localPosition; }
        set
        {
            if (scale)
            {
                transform.localScale = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    void Update()
    {
        if (Engine.clock < begin)
        {
            return;
        }
        if (!started)
        {
            started = true;
            from = Value;
            if (speed > 0)
            {
                time = Vector3.Distance(from, to) / speed;
            }
        }
        float t = time <= 0 ? 1 : Math.Min(1, (Engine.clock - begin) / time);
        Value = Step(from, to, Ease(t));
        if (t >= 1)
        {
            gameObject.components.Remove(this);
            if (oncomplete != null)
            {
                gameObject.SendMessage(oncomplete, oncompleteparams);
            }
        }
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case "linear":
                return t;
            case "easeInCubic":
                return t * t * t;
            default:
                return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
        }
    }

    static Vector3 Step(Vector3 a, Vector3 b, float t)
    {
        return t >= 1 ? b : new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }
}
