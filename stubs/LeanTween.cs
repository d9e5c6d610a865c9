// Stand-in for the LeanTween library: the calls the game's tween layer makes, run frame by frame by
// the engine stand-in's loop, with ease curves, delay, repeat and ping-pong.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
    easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
    easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic,
    easeInBounce, easeOutBounce, easeInOutBounce
}

public class LTDescr
{
    public GameObject gameObject;
    public float time, delay;
    internal float distance, from, to = 1;
    internal Func<Action<float>> begin;
    internal bool done;

    float elapsed, overshoot = 1;
    int loops = 1;
    bool begun, pingPong, backward, completeOnRepeat;
    string easeDirection = "", easeFamily = "Linear";
    Action<float> apply;
    Action onStart, onComplete;
    Action<float> onUpdate;

    public LTDescr setTime(float t) { time = t; return this; }
    public LTDescr setDelay(float d) { delay = d; return this; }
    // Moves at this speed over the tween's distance.
    public LTDescr setSpeed(float speed) { time = distance / speed; return this; }
    public LTDescr setOvershoot(float o) { overshoot = o; return this; }
    public LTDescr setRepeat(int count) { loops = count; return this; }
    public LTDescr setLoopPingPong(int count) { pingPong = true; loops = count < 0 ? -1 : count * 2; return this; }
    public LTDescr setOnStart(Action a) { onStart = a; return this; }
    public LTDescr setOnUpdate(Action<float> a) { onUpdate = a; return this; }
    public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
    public LTDescr setOnCompleteOnRepeat(bool b) { completeOnRepeat = b; return this; }

    public LTDescr setEase(LeanTweenType type)
    {
        var name = type.ToString().Replace("ease", "");
        easeDirection = name.StartsWith("InOut") ? "InOut" : name.StartsWith("In") ? "In" : name.StartsWith("Out") ? "Out" : "";
        easeFamily = name.Substring(easeDirection.Length);
        return this;
    }

    public LTDescr setEaseLinear() => setEase(LeanTweenType.linear);
    public LTDescr setEaseOutQuad() => setEase(LeanTweenType.easeOutQuad);
    public LTDescr setEaseInCubic() => setEase(LeanTweenType.easeInCubic);
    public LTDescr setEaseOutCubic() => setEase(LeanTweenType.easeOutCubic);
    public LTDescr setEaseInSine() => setEase(LeanTweenType.easeInSine);
    public LTDescr setEaseOutSine() => setEase(LeanTweenType.easeOutSine);
    public LTDescr setEaseInOutSine() => setEase(LeanTweenType.easeInOutSine);
    public LTDescr setEaseOutExpo() => setEase(LeanTweenType.easeOutExpo);
    public LTDescr setEaseInBack() => setEase(LeanTweenType.easeInBack);
    public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
    public LTDescr setEaseOutElastic() => setEase(LeanTweenType.easeOutElastic);
    public LTDescr setEaseOutBounce() => setEase(LeanTweenType.easeOutBounce);

    float Ease(float t) => easeDirection switch
    {
        "In" => EaseIn(t),
        "Out" => 1 - EaseIn(1 - t),
        "InOut" => t < 0.5f ? EaseIn(2 * t) / 2 : 1 - EaseIn(2 - 2 * t) / 2,
        _ => t
    };

    // The curve entering from 0 to 1; overshoot scales how far back and elastic stray from the line.
    float EaseIn(float t) => easeFamily switch
    {
        "Quad" => t * t,
        "Cubic" => t * t * t,
        "Sine" => 1 - Mathf.Cos(t * Mathf.PI / 2),
        "Expo" => t <= 0 ? 0 : Mathf.Pow(2, 10 * t - 10),
        "Back" => t + (t * t * (2.70158f * t - 1.70158f) - t) * overshoot,
        "Elastic" => t <= 0 || t >= 1 ? t
            : t + (-Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((10 * t - 10.75f) * 2 * Mathf.PI / 3) - t) * overshoot,
        "Bounce" => 1 - BounceOut(1 - t),
        _ => t
    };

    static float BounceOut(float t) =>
        t < 1 / 2.75f ? 7.5625f * t * t
        : t < 2 / 2.75f ? 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f
        : t < 2.5f / 2.75f ? 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f
        : 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;

    void Apply(float ratio)
    {
        var e = Ease(ratio);
        apply?.Invoke(e);
        onUpdate?.Invoke(from + (to - from) * e);
    }

    void Begin()
    {
        if (begun) return;
        begun = true;
        apply = begin?.Invoke();
    }

    internal void Update(float dt)
    {
        elapsed += dt;
        if (elapsed < delay) return;
        if (!begun)
        {
            Begin();
            onStart?.Invoke();
        }
        var t = elapsed - delay;
        var ratio = time <= 0 ? 1 : Mathf.Min(t / time, 1);
        Apply(backward ? 1 - ratio : ratio);
        if (t < time) return;
        if (loops != 1)
        {
            if (loops > 0) loops--;
            elapsed -= Mathf.Max(time, 0.0001f);
            backward = pingPong && !backward;
            if (completeOnRepeat) onComplete?.Invoke();
            return;
        }
        Complete();
    }

    // Jumps to the end value and completes.
    internal void SkipToEnd()
    {
        Begin();
        Apply(pingPong ? 0 : 1);
        Complete();
    }

    void Complete()
    {
        done = true;
        LeanTween.tweens.Remove(this);
        onComplete?.Invoke();
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, float distance, Func<Action<float>> begin)
    {
        var d = new LTDescr { gameObject = target, time = time, distance = distance, begin = begin };
        tweens.Add(d);
        return d;
    }

    // Runs a Vector3 from where it stands when the tween begins to where it should go.
    static LTDescr Vector(GameObject go, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time) =>
        Add(go, time, Vector3.Distance(get(), to), () =>
        {
            var from = get();
            return r => set(Vector3.LerpUnclamped(from, to, r));
        });

    public static LTDescr move(GameObject go, Vector3 to, float time) =>
        Vector(go, () => go.transform.position, v => go.transform.position = v, to, time);

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) =>
        Vector(go, () => go.transform.localPosition, v => go.transform.localPosition = v, to, time);

    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        Vector(go, () => go.transform.localScale, v => go.transform.localScale = v, to, time);

    public static LTDescr moveY(GameObject go, float to, float time) =>
        Add(go, time, Mathf.Abs(go.transform.position.y - to), () =>
        {
            var from = go.transform.position.y;
            return r =>
            {
                var p = go.transform.position;
                go.transform.position = new Vector3(p.x, from + (to - from) * r, p.z);
            };
        });

    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float degrees, float time) =>
        Add(go, time, Mathf.Abs(degrees), () =>
        {
            var from = go.transform.localRotation;
            return r => go.transform.localRotation = from * Quaternion.AngleAxis(degrees * r, axis);
        });

    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        var d = Add(go, time, Mathf.Abs(to - from), null);
        d.from = from;
        d.to = to;
        return d;
    }

    public static LTDescr delayedCall(GameObject go, float delay, Action callback) =>
        Add(go, delay, 0, null).setOnComplete(callback);

    public static void cancel(GameObject go) => Cancel(t => t.gameObject == go);
    public static void cancel(LTDescr tween) => Cancel(t => t == tween);
    public static void cancelAll() => Cancel(t => true);
    internal static void cancelDestroyed() => Cancel(t => t.gameObject == null || !Engine.objects.Contains(t.gameObject));

    static void Cancel(Predicate<LTDescr> which)
    {
        foreach (var t in tweens.Where(t => which(t))) t.done = true;
        tweens.RemoveAll(which);
    }

    // One frame of every running tween, in the order they were made.
    internal static void update(float dt)
    {
        foreach (var t in tweens.ToList())
        {
            if (!t.done) t.Update(dt);
        }
    }
}
