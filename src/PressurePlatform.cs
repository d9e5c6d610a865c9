/*
 * Moves a platform between three heights from the pressure its CreatureSensors report, polled
 * every 0.12 s from Start. A total of 0 sends it to its starting local position, 1 to midPos and 2
 * to lowPos; other totals leave it where it is. Objects passing other.Is("Player") are parented to
 * it inside its trigger so they ride along.
 */
using UnityEngine;

public class PressurePlatform : MonoBehaviour
{
    [Space]
    public CreatureSensor[] creatureSensors;
    public Transform midPos;
    public Transform lowPos;
    public float moveTime = 1;
    public Ease easeType = Ease.OutCubic;

    Vector3 resetPos;

    void Start()
    {
        resetPos = transform.localPosition;
        this.Every(0.12f, CheckPressureAndMove);
    }
    
    TweenID moveTween;

    public void ToTop()
    {
        ToPos(resetPos);
    }
    public void ToMid()
    {
        ToPos(midPos.localPosition);
    }
    public void ToLow()
    {
        ToPos(lowPos.localPosition);
    }

    void ToPos(Vector3 targetPos)
    {
        // A move in progress is never interrupted; a changed total is applied on the first poll
        // after it ends.
        if(moveTween.isTweening) return;
        if(transform.localPosition == targetPos) return;
        transform.TweenLocalPos(targetPos, 1)
        .setSpeed(moveTime)
        .setEase(EaseType.InOut(easeType))
        .setTweenId(ref moveTween);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.Is("Player"))
        {
            other.transform.parent = transform;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.Is("Player"))
        {
            other.transform.parent = null;
        }
    }

    void CheckPressureAndMove()
    {
        var totalPressure = 0;
        foreach(var s in creatureSensors)
        {
            // Each sensor is pulsed before its pressure is read.
            s.Pulse();
            totalPressure += s.pressure;
        }

        switch(totalPressure)
        {
            case 0:
            ToTop();
            break;
            case 1:
            ToMid();
            break;
            case 2:
            ToLow();
            break;
        }
    }
}
