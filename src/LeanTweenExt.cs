/*
 * Thin wrappers that start LeanTween tweens on transforms, lines and behaviours, all with time 1,
 * so callers set the real duration with setTime. setTweenId ties a tween to a TweenID field so
 * that a new tween there cancels the one before.
 */
using System;
using UnityEngine;
using Shapes;

public static class LeanTweenExt
{
    /// <summary>
    /// Keeps the tween in id; a tween still running there is replaced.
    /// </summary>
    public static LTDescr setTweenId(this LTDescr tween, ref TweenID id)
    {
        // The Is check keeps a tween from cancelling itself when it is stored twice in the same
        // id.
        if (!id.Is(tween)) id.Cancel();
        id = new TweenID(tween);
        return tween;
    }

    public static LTDescr TweenPos(this Transform tf, Vector3 to, float time) => LeanTween.move(tf.gameObject, to, time);

    public static LTDescr TweenLocalPos(this Transform tf, Vector3 to, float time) => LeanTween.moveLocal(tf.gameObject, to, time);

    public static LTDescr TweenScale(this Transform tf, Vector3 to, float time) => LeanTween.scale(tf.gameObject, to, time);

    /// <summary>
    /// The target is fixed from the position at call time, not when the tween begins.
    /// </summary>
    public static LTDescr TweenPosByY(this Transform tf, float by, float time) =>
        LeanTween.moveY(tf.gameObject, tf.position.y + by, time);

    /// <summary>
    /// A value from from to to, read through setOnUpdate.
    /// </summary>
    public static LTDescr Tween(this MonoBehaviour mono, float from, float to) => LeanTween.value(mono.gameObject, from, to, 1);

    public static LTDescr TweenDashOffset(this Line line, float to) =>
        LeanTween.value(line.gameObject, line.DashOffset, to, 1).setOnUpdate(v => line.DashOffset = v);

    public static LTDescr After(this MonoBehaviour mono, float delay, Action action) =>
        LeanTween.delayedCall(mono.gameObject, delay, action);

    /// <summary>
    /// A delayed call repeated without end (-1); completing on each repeat makes the action run
    /// every interval.
    /// </summary>
    public static LTDescr Every(this MonoBehaviour mono, float interval, Action action) =>
        mono.After(interval, action).setRepeat(-1).setOnCompleteOnRepeat(true);
}
