// Stand-in for the LeanTween plug-in: the tweens the scripts start, interpolated frame by frame, with delay,
// repeat, ease, onUpdate, onComplete and cancel.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal bool hasTarget;
    internal float time;
    internal float passed;
    internal int loops = 1;
    internal bool done;
    internal Func<float, float> ease = t => t;
    internal Action<float> apply;
    internal Action onStart;
    internal Action onComplete;
    internal Action<float> onUpdate;
    internal bool started;

    public float delay;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setRepeat(int repeat)
    {
        loops = repeat;
        return this;
    }

    public LTDescr setEaseInBack() => SetEase(t => t * t * (2.70158f * t - 1.70158f));
    public LTDescr setEaseOutBack() => SetEase(t => 1 + 2.70158f * (float)Math.Pow(t - 1, 3) + 1.70158f * (float)Math.Pow(t - 1, 2));
    public LTDescr setEaseOutQuart() => SetEase(t => 1 - (float)Math.Pow(1 - t, 4));

    private LTDescr SetEase(Func<float, float> e)
    {
        ease = e;
        return this;
    }

    /// <summary>Advances the tween; returns false once it has ended.</summary>
    internal bool Advance(float dt)
    {
        if (done || (hasTarget && target == null))
        {
            return false;
        }
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0)
            {
                return true;
            }
            dt = -delay;
            delay = 0;
        }
        if (!started)
        {
            started = true;
            onStart?.Invoke();
        }
        passed += dt;
        float ratio = time <= 0 ? 1 : Math.Min(1, passed / time);
        float value = ease(ratio);
        apply?.Invoke(value);
        onUpdate?.Invoke(value);
        if (ratio < 1)
        {
            return true;
        }
        if (loops < 0 || --loops > 0)
        {
            passed = 0;
            return true;
        }
        done = true;
        onComplete?.Invoke();
        return false;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static void Advance(float dt)
    {
        // Tweens move only when this is called with a time step; the real LeanTween advances its
        // own tweens every frame.
        foreach (LTDescr d in tweens.ToList())
        {
            bool alive;
            try
            {
                alive = d.Advance(dt);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                alive = false;
            }
            if (!alive)
            {
                tweens.Remove(d);
            }
        }
    }

    private static LTDescr Add(GameObject target, float time, Action<float> apply, Action onStart = null)
    {
        var d = new LTDescr { target = target, hasTarget = target is object, time = time, apply = apply, onStart = onStart };
        tweens.Add(d);
        return d;
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens.Where(t => ReferenceEquals(t.target, gameObject)).ToList())
        {
            d.done = true;
            tweens.Remove(d);
        }
    }

    public static LTDescr delayedCall(float delayTime, Action callback) => delayedCall(null, delayTime, callback);

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        LTDescr d = Add(gameObject, 0, null);
        d.delay = delayTime;
        return d.setOnComplete(callback);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(gameObject, time, v => callOnUpdate(from + (to - from) * v));

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, v => gameObject.transform.position = Vector3.LerpUnclamped(from, to, v), () => from = gameObject.transform.position);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, v => gameObject.transform.localPosition = Vector3.LerpUnclamped(from, to, v), () => from = gameObject.transform.localPosition);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        float from = 0;
        return Add(gameObject, time, v =>
        {
            Vector3 p = gameObject.transform.localPosition;
            p.y = from + (to - from) * v;
            gameObject.transform.localPosition = p;
        }, () => from = gameObject.transform.localPosition.y);
    }

    /// <summary>Runs along the points between the first and the last, which are control points.</summary>
    public static LTDescr moveSplineLocal(GameObject gameObject, Vector3[] path, float time)
    {
        return Add(gameObject, time, v =>
        {
            int segments = path.Length - 3;
            float f = Mathf.Clamp01(v) * segments;
            int i = Math.Min((int)f, segments - 1);
            // Points are joined by straight segments, and each segment gets an equal share of the
            // time. The real LeanTween follows a curved spline through them.
            gameObject.transform.localPosition = Vector3.Lerp(path[i + 1], path[i + 2], f - i);
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.one;
        return Add(gameObject, time, v => gameObject.transform.localScale = Vector3.LerpUnclamped(from, to, v), () => from = gameObject.transform.localScale);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        float from = 0;
        return Add(gameObject, time, v => gameObject.transform.localEulerAngles = new Vector3(0, 0, from + (to - from) * v), () =>
        {
            from = gameObject.transform.localEulerAngles.z;
            from = from > 180 ? from - 360 : from;
        });
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion from = Quaternion.identity;
        return Add(gameObject, time, v => gameObject.transform.localRotation = from * Quaternion.AngleAxis(add * v, axis), () => from = gameObject.transform.localRotation);
    }
}

public static class LeanTweenExtensions
{
    public static LTDescr LeanMove(this GameObject gameObject, Vector3 to, float time) => LeanTween.move(gameObject, to, time);
    public static LTDescr LeanMoveLocal(this GameObject gameObject, Vector3 to, float time) => LeanTween.moveLocal(gameObject, to, time);
    public static LTDescr LeanMoveLocalY(this GameObject gameObject, float to, float time) => LeanTween.moveLocalY(gameObject, to, time);
}
