/*
 * Each Activate toggles the gate between its start local position and start plus offset with a
 * bouncing tween. Activations during a move are ignored, which keeps state and position in step.
 */
using UnityEngine;

public class SwitchPositionGate : TriggerTarget
{
    public Vector3 offset = Vector3.up;
    public float time = 1;
    Vector3 startPos;
    bool state;
    TweenID posTween;

    void Awake()
    {
        // Captured in Awake, so offset is relative to where the gate is placed.
        startPos = transform.localPosition;
    }

    public override void Activate()
    {
        if(posTween.isTweening) return;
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

    void FlipOn()
    {
        transform.TweenLocalPos(startPos + offset, 1)
        .setEaseOutBounce()
        .setTime(time)
        .setTweenId(ref posTween);
    }
    void FlipOff()
    {
        transform.TweenLocalPos(startPos, 1)
        .setEaseOutBounce()
        .setTime(time)
        .setTweenId(ref posTween);
    }
}
