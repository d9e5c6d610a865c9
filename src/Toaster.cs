/*
 * Catches a ToastPlayer entering its trigger, holds it frozen at breadAnchor and plays a launch
 * sequence. The toaster stretches, recovers and spins, then unparents the toast, raycasts forward
 * and tweens the toast to the hit point at launchSpeed. It can also trigger toastSensor after the
 * toast's travel time. The toast and hitToaster fields carry state between those callbacks, so a
 * second toast entering replaces the first.
 */
using UnityEngine;

public class Toaster : MonoBehaviour
{
    [Space]
    public float launchDistance = 10;
    public float launchTime = 1;
    public float launchSpeed = 1;
    [Space]
    public AudioClip inSFX;
    public AudioClip outSFX;
    public AudioClip sensorSFX;

    public Transform toasterVisual;
    public Transform breadAnchor;
    public RayCast rayCast;
    public ToastSensor toastSensor;

    StretchTween visualStretch = StretchTween.LockZ();
    TweenID spinTween1;
    TweenID spinTween2;

    ToastPlayer toast; 
    Transform toastTF => toast.transform;
    /// <summary>
    /// Set when the raycast hits another Toaster; the toast is then left frozen on arrival for that
    /// toaster's trigger.
    /// </summary>
    bool hitToaster;
    
    void Start()
    {
        visualStretch.BindTo(toasterVisual);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out ToastPlayer t))
        {
            GameUtil.Play(inSFX);

            hitToaster = false;
            toast = t;
            t.SetFreeze(true);
            toastTF.parent = breadAnchor;
            toastTF.localPosition = Vector3.zero;
            toastTF.localRotation = Quaternion.identity;
            // Stops tweens left on the toast from an earlier launch.
            LeanTween.cancel(toastTF.gameObject);

            var s = new SequenceTween();

            toasterVisual.StretchToXY(1.7f);
            s.AppendTween(StretchRecover());
            s.AppendTween(PreLaunchSpin());
            s.JoinTween(StretchDown());

            // Callbacks go in the order the launch needs: unparent and reset scale before
            // shooting, and raycast before ShootToast reads hitPos and hitToaster.
            s.AddCallback(() =>
            {
                toastTF.parent = null;
            });
            s.AddCallback(() =>
            {
                toastTF.localScale = Vector3.one;
            });
            s.AddCallback(PulseRaycast);
            s.AddCallback(ShootToast);
            if(toastSensor != null)
            {
                s.AddCallback(DelayTriggerSensor);
            }
        }

    }

    float GetSensorTriggerDelay()
    {
        var sensorDistance = Vector3.Distance(toastSensor.transform.position ,transform.position);
        var desDistance = Vector3.Distance(rayCast.hitPos, transform.position);
        var time = desDistance / launchSpeed;
        var distanceRatio = sensorDistance / desDistance;
        // Simplifies to sensorDistance / launchSpeed, measured from this toaster. Example: sensor
        // 4 away, hit 10 away, speed 5: time 2, ratio 0.4, delay 0.8.
        return time * distanceRatio;
    }

    void DelayTriggerSensor()
    {
        this.After(GetSensorTriggerDelay(), () =>
        {
            GameUtil.Play(sensorSFX);
            toastSensor.SetState(true);
            toastSensor.Trigger();
        });
    }

    void PulseRaycast()
    {
        rayCast.CastOne(rayCast.transform.position, rayCast.transform.forward);

        // Reads the first hit only; landing on a toaster changes how ShootToast finishes.
        if (rayCast.hitResult[0].transform.TryGetComponent(out Toaster _))
        {
            hitToaster = true;
        }
    }

    void ShootToast()
    {
        GameUtil.Play(outSFX);
        // Run standalone here, separate from the sequence tweens.
        StretchRecover();
        PostLaunchSpin();
        var toPos = rayCast.hitPos;
        // setSpeed makes travel time grow with distance.
        toastTF.TweenPos(toPos, 1).setSpeed(launchSpeed)
        .setOnComplete(() =>
        {
            if(!hitToaster)
            {
                // Releases the toast only on a non-toaster target and places its body exactly at
                // the hit point.
                toast.SetFreeze(false);
                toast.rigidbody.MovePosition(rayCast.hitPos);
            }

        });
    }
    LTDescr StretchDown()
    {
        return visualStretch.TweenToXY(1.7f)
        .setTime(0.5f)
        .setEaseInOutSine();
    }
    LTDescr StretchRecover()
    {
        return visualStretch.Recover()
        .setDelay(0.1f)
        .setEaseOutElastic()
        .setOvershoot(4)
        .setTime(0.5f);
    }

    LTDescr PreLaunchSpin()
    {
        return toasterVisual.SpinY(2).setTime(0.5f)
        .setEaseInSine()
        .setTweenId(ref spinTween1);
    }
    LTDescr PostLaunchSpin()
    {
        // Cancels the pre-launch spin as it starts so the two don't stack.
        return toasterVisual.SpinY(2)
        .setOnStart(spinTween1.Cancel)
        .setTime(0.5f)
        .setEaseOutSine()
        .setTweenId(ref spinTween2);
    }
}
