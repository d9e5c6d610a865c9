/*
 * Each Activate toggles the gate by spinning it amount around axis and then back by the same
 * amount. Activations during a spin are ignored.
 */
using UnityEngine;

public class SwitchRotationGate : TriggerTarget
{
    public Vector3 axis = Vector3.up;
    public float amount = 1;
    public float time = 1;
    Vector3 startEuler;
    bool state;
    TweenID rotTween;

    void Awake()
    {
        startEuler = transform.localEulerAngles;
    }

    public override void Activate()
    {
        if(rotTween.isTweening) return;
        state = !state;
        if(state)
        {
            FlipOn();
        }
        else
        {
            FlipOff();
        }
    }

    public void FlipOn()
    {
        transform.SpinLocal(axis, amount)
        .setEaseOutBounce()
        .setTime(time)
        .setTweenId( ref rotTween);
    }

    public void FlipOff()
    {
        // The running spin is finished first so the reverse spin starts from the full on angle.
        rotTween.SkipToEnd();

        transform.SpinLocal(axis, -amount)
        .setEaseOutBounce()
        .setTime(time)
        .setTweenId( ref rotTween);
    }
}
