// Stand-in for LeanTween: the scale, rotate and Color value tweens that src/ starts, run linearly over
// the host's frames, with ping-pong loops and the callbacks that src/ sets.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time, passed;
    internal int legs = 1;
    internal bool ignoreTimeScale;
    internal Action<float> apply;
    internal Action onComplete;
    internal Action<Color> onUpdate;

    /// <summary>
    /// Goes to the end and back, loops times.
    /// </summary>
    public LTDescr setLoopPingPong(int loops)
    {
        legs = 2 * loops;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<Color> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    /// <summary>
    /// Moves on one frame; true once the last leg is done.
    /// </summary>
    internal bool Step()
    {
        passed = Math.Min(passed + (ignoreTimeScale ? Time.Frame : Time.deltaTime), time * legs);
        int leg = Math.Min((int)(passed / time), legs - 1);
        float t = passed / time - leg;
        apply(leg % 2 == 0 ? t : 1 - t);
        return passed >= time * legs;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        var tween = new LTDescr { target = target, time = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localScale;
        return Add(gameObject, time, t => gameObject.transform.localScale = from + (to - from) * t);
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        float from = gameObject.transform.eulerAngles.z;
        return Add(gameObject, time, t => gameObject.transform.eulerAngles = new Vector3(0, 0, from + (to.z - from) * t));
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr tween = null;
        tween = Add(gameObject, time, t => tween.onUpdate?.Invoke(new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t)));
        return tween;
    }

    public static bool isTweening()
    {
        return tweens.Count > 0;
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Any(t => t.target == gameObject);
    }

    /// <summary>
    /// Runs each tween one frame; a finished one is dropped before its setOnComplete action runs.
    /// </summary>
    internal static void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.Step())
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    internal static void Clear()
    {
        tweens.Clear();
    }
}
