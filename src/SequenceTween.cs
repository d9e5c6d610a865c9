using System;
using UnityEngine;

/// <summary>
/// Lines up tweens that already run by delaying them; it plays as it is built.
/// </summary>
public class SequenceTween
{
    float end;
    float lastStart;

    public SequenceTween AppendTween(LTDescr tween)
    {
        lastStart = end;
        return JoinTween(tween);
    }

    public SequenceTween JoinTween(LTDescr tween)
    {
        tween.setDelay(lastStart + tween.delay);
        end = Mathf.Max(end, tween.delay + tween.time);
        return this;
    }

    public SequenceTween AddCallback(Action callback)
    {
        LeanTween.delayedCall(null, end, callback);
        return this;
    }
}
