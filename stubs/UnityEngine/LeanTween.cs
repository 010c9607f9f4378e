// Stand-in for LeanTween: tweens that interpolate (linearly) over frames, run from the player loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal GameObject target;
    internal float duration, elapsed;
    internal Action init;
    internal Action<float> apply;
    internal Action onComplete;
    internal int loops = 1;           // passes to run; 0 or less: for ever
    internal int passes;
    internal bool pingPong, backward, started, cancelled;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    /// Goes there and back, loops times (0 or less: for ever).
    public LTDescr setLoopPingPong(int loops) { pingPong = true; this.loops = loops <= 0 || loops > int.MaxValue / 2 ? 0 : loops * 2; return this; }

    /// Starts again from the beginning, loops times (0 or less: for ever).
    public LTDescr setLoopClamp(int loops) { pingPong = false; this.loops = loops <= 0 ? 0 : loops; return this; }

    public LTDescr setLoopCount(int loops) { this.loops = loops <= 0 ? 0 : (pingPong ? loops * 2 : loops); return this; }
}

public static class LeanTween
{
    static List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action init, Action<float> apply)
    {
        var d = new LTDescr { target = target, duration = time, init = init, apply = apply };
        tweens.Add(d);
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = default(Vector3);
        return Add(gameObject, time, () => from = t.localScale, p => t.localScale = Vector3.Lerp(from, to, p));
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return scale(rectTrans.gameObject, to, time); }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = default(Vector3);
        return Add(gameObject, time, () => from = t.localPosition, p => t.localPosition = Vector3.Lerp(from, to, p));
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0;
        return Add(gameObject, time, () => from = t.localPosition.x, p => { Vector3 v = t.localPosition; v.x = from + (to - from) * p; t.localPosition = v; });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0;
        return Add(gameObject, time, () => from = t.localPosition.y, p => { Vector3 v = t.localPosition; v.y = from + (to - from) * p; t.localPosition = v; });
    }

    /// Fades the alpha of the object's graphics (Image, Text).
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        Graphic[] graphics = null;
        float[] from = null;
        return Add(gameObject, time, () =>
        {
            graphics = Graphics(gameObject);
            from = Array.ConvertAll(graphics, g => g.color.a);
        }, p =>
        {
            for (int i = 0; i < graphics.Length; i++)
            {
                Color c = graphics[i].color;
                c.a = from[i] + (to - from[i]) * p;
                graphics[i].color = c;
            }
        });
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time) { return alpha(rectTrans.gameObject, to, time); }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        GameObject go = rectTrans.gameObject;
        Graphic[] graphics = null;
        Color[] from = null;
        return Add(go, time, () =>
        {
            graphics = Graphics(go);
            from = Array.ConvertAll(graphics, g => g.color);
        }, p =>
        {
            for (int i = 0; i < graphics.Length; i++) graphics[i].color = Color.Lerp(from[i], to, p);
        });
    }

    static Graphic[] Graphics(GameObject go)
    {
        var list = new List<Graphic>();
        foreach (Component c in go.components) if (c is Graphic) list.Add((Graphic)c);
        return list.ToArray();
    }

    /// Stops the object's tweens where they are (no onComplete).
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens) if (d.target == (object)gameObject) d.cancelled = true;
        tweens.RemoveAll(d => d.cancelled);
    }

    public static void cancel(RectTransform rectTrans) { cancel(rectTrans.gameObject); }

    internal static void Clear() { tweens = new List<LTDescr>(); }

    internal static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.cancelled) continue;
            if (!d.target) { d.cancelled = true; continue; }
            try
            {
                if (!d.started) { d.started = true; d.init(); }
                else d.elapsed += Time.deltaTime;
                float p = d.duration <= 0 ? 1f : Math.Min(d.elapsed / d.duration, 1f);
                d.apply(d.backward ? 1f - p : p);
                if (p < 1f) continue;
                d.passes++;
                if (d.loops > 0 && d.passes >= d.loops)
                {
                    d.cancelled = true;
                    if (d.onComplete != null) d.onComplete();
                    continue;
                }
                d.elapsed = d.duration <= 0 ? 0 : d.elapsed - d.duration;
                if (d.pingPong) d.backward = !d.backward;
            }
            catch (Exception e) { d.cancelled = true; Engine.LogException(e); }
        }
        tweens.RemoveAll(d => d.cancelled);
    }
}
