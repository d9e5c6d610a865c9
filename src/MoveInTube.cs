/*
 * Moves this object along a Dreamteck spline from player input. The dot of the input direction
 * with the object's forward decides direction, and values within ±dotTH do nothing. Distance is
 * clamped to the spline length, and reaching either end schedules a delayed exit check. A
 * successful exit disables the component and dispatches GameEvent.离开传送带尽头 with a nearby
 * TubeEntrance. GameEvent.进入传送带尽头 for the same spline re-enables it at the projected entrance and
 * briefly boosts speed.
 */
using System.Linq;
using UnityEngine;
using Dreamteck.Splines;
using Aya.Events;

public class MoveInTube : MonoListener
{
    public float moveSpeed = 2f;
    public float dotTH = 0.2f;
    float speedModifier = 1f;

    SplinePositioner positioner;
    InputController input;
    float distance;
    Vector2 distanceRange;

    /// <summary>
    /// Fraction of the spline length covered, 0 at the start and 1 at the end.
    /// </summary>
    public float lerp => distance / distanceRange.y;
    TweenID exitTubeTween;
    TweenID speedModifyTween;
    public override bool ListenOnlyActive => false;

    void Awake()
    {
        base.Awake();

        positioner = GetComponentInChildren<SplinePositioner>();
        distance = (float)positioner.position;
        distanceRange = new Vector2(0, (float)positioner.spline.CalculateLength(0, 1));
    }
    void Start()
    {
        input = FindObjectOfType<InputController>();
    }

    void Update()
    {
        var dotV = Vector3.Dot(input.direction, transform.forward);

        if (dotV > dotTH)
        {
            // Example: dotV 0.5, moveSpeed 2, deltaTime 0.02, modifier 1 moves 0.02 units forward.
            distance += moveSpeed * Time.deltaTime * Mathf.Abs(dotV) * speedModifier;
            distance = distanceRange.Clamp(distance);
            positioner.SetDistance(distance);

            if (distance >= distanceRange.Max())
            {
                TryExitTube();
            }
        }
        else if (dotV < -dotTH)
        {
            distance -= moveSpeed * Time.deltaTime * Mathf.Abs(dotV) * speedModifier;
            distance = distanceRange.Clamp(distance);
            positioner.SetDistance(distance);

            if (distance <= 0)
            {
                TryExitTube();
            }
        }
    }

    void TryExitTube()
    {
        // Only one exit check is pending at a time. After 0.5 s it checks again, so backing off
        // the end in time cancels the exit.
        if(exitTubeTween.isTweening) return;

        this.After(0.5f, () =>
        {
            if (distance >= distanceRange.Max())
            {
                OnExitTube();
            }
            else if (distance <= 0)
            {
                OnExitTube();
            }
        }).setTweenId(ref exitTubeTween);
    }

    void OnExitTube()
    {
        var tubeEntrance = FindEntrance();
        // With no entrance within radius 1 the component stays enabled, and pushing at the end
        // schedules another check.
        if (tubeEntrance != null)
        {
            this.enabled = false;
            this.Dispatch(GameEvent.离开传送带尽头, tubeEntrance);
        }
    }

    TubeEntrance FindEntrance()
    {
        // The first collider carrying a TubeEntrance wins, in OverlapSphere's order.
        var cols = Physics.OverlapSphere(transform.position, 1);
        foreach (var c in cols)
        {
            if (c.TryGetComponent(out TubeEntrance tubeEntrance))
            {
                return tubeEntrance;
            }
        }
        
        return null;
    }

    [Listen(GameEvent.进入传送带尽头)]
    void OnEnterTubeEntrance(TubeEntrance tubeEntrance)
    {
        // Every tube listens to this event, so only the one on the matching spline reacts.
        if (tubeEntrance.spline != positioner.spline) return;

        var tubeSp = positioner.spline.Project(tubeEntrance.transform.position);
        distance = distanceRange.ClampLerp((float)tubeSp.percent);
        this.enabled = true;

        // speedModifier runs from 3 down to 1 over 0.2 s, so movement starts three times faster
        // after entering.
        this.Tween(3, 1).setTime(0.2f).setOnUpdate(v =>
        {
            speedModifier = v;
        }).setTweenId(ref speedModifyTween);
    }

}
