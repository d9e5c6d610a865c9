/*
 * Handles the player's visual effects. Spins on visualRotationTF are tracked through
 * rotationTween, so SkipRotation can finish whichever one is running. Squash and stretch on
 * visualTF go through a StretchTween bound in Start. Animator states are played by name. The
 * tube-entry squash loops until cancelled, and the tube-exit event restores visualTF's position
 * and grows it back from zero scale.
 */
using UnityEngine;
using Aya.Events;

public class PlayerAnimation : MonoListener
{
    [Space]
    public float toastFlipTime = 0.2f;
    [Space]
    public float dropRotationTime = 0.6f;
    [Space]
    public float AntiGSpinTime = 1f;

    public Transform visualTF;
    public Transform visualRotationTF;

    public Animator animator;
    public Ease toastFlipEase;
    public Ease dropRotationEase;

    /// <summary>
    /// Captured in Start and restored after tube moves shift visualTF.
    /// </summary>
    Vector3 visualTFStartPos;
    StretchTween visualStretch = StretchTween.LockX();
    TweenID rotationTween;
    TweenID visualStretchTween;
    TweenID enterTubeStretch;
    TweenID moveToTubeTween;

    void Start()
    {
        visualTFStartPos = visualTF.localPosition;
        visualStretch.BindTo(visualTF);
    }

    public void ToastFlip()
    {
        visualRotationTF.localRotation = Quaternion.identity;
        // Resets rotation, then chains two 0.5 spins, an ease-out one and then an ease-in one from
        // KittyDropDown.
        GameUtil.SpinZ(visualRotationTF, 0.5f)
        .setOnComplete(KittyDropDown)
        .setEase(EaseType.Out(toastFlipEase))
        .setTime(toastFlipTime)
        .setTweenId(ref rotationTween);
    }

    void KittyDropDown()
    {
        GameUtil.SpinZ(visualRotationTF, 0.5f)
        .setEase(EaseType.In(dropRotationEase))
        .setTime(dropRotationTime)
        .setTweenId(ref rotationTween);
    }

    public void AntiGravitySpin()
    {
        GameUtil.SpinZ(visualRotationTF, 3)
        .setEaseOutExpo()
        .setTime(AntiGSpinTime)
        .setTweenId(ref rotationTween);
    }

    public void SkipRotation()
    {
        // Finishes the tracked spin, then forces upright so the final pose never depends on where
        // the tween stopped.
        rotationTween.SkipToEnd();
        visualRotationTF.localRotation = Quaternion.identity;
    }

    public void LookDirection(Vector3 newDir)
    {
        visualTF.rotation = Quaternion.LookRotation(newDir, Vector3.up);
    }

    public void FlipToLeft()
    {
        // Facing is a negative z scale, which MainPlayer.Disassemble reads back through
        // TransformVector.
        visualRotationTF.localScale = new Vector3(1, 1, -1);
    }

    public void FlipToRight()
    {
        visualRotationTF.localScale = new Vector3(1, 1, 1);
    }

    public void JumpStretch()
    {
        // Snaps to the stretched shape, then springs back over 0.7 s; JumpStretch, StretchVisual
        // and the exit handler all share visualStretchTween.
        visualTF.StretchToYZ(1.6f);
        visualStretch.Recover()
            .setEaseOutBack()
            .setTime(0.7f)
            .setTweenId(ref visualStretchTween);
    }

    public void StretchVisual()
    {
        visualTF.StretchToZY(1.7f);
        visualStretch.Recover()
        .setDelay(0.1f)
        .setEaseOutElastic()
        .setOvershoot(4)
        .setTime(1)
        .setTweenId(ref visualStretchTween);
    }

    public LTDescr EnterPortalSpin()
    {
        // The 2 s spin is not tracked. The returned scale tween starts after a 1 s delay, so
        // callers' start and complete callbacks fire on the shrink.
        visualRotationTF.SpinZ(16).setEaseInSine().setTime(2);
        return visualRotationTF.TweenScale(Vector3.zero, 1)
        .setEaseInBack()
        .setOvershoot(4)
        .setDelay(1)
        .setTime(0.4f);
    }

    public void Play(string ani)
    {
        animator.Play(ani);
    }

    public void CancelPreEnterTubeSquash()
    {
        // Only acts while the squash loop runs; cancels it and the move, then restores shape and
        // position.
        if(enterTubeStretch.isTweening)
        {
            enterTubeStretch.Cancel();
            visualStretch.Recover();
            moveToTubeTween.Cancel();
            visualTF.localPosition = visualTFStartPos;
        }
    }

    public void PreEnterTubeSquash(Vector3 tubeCenter)
    {
        // Guards against restarting, since the ping-pong loop with -1 repeats until cancelled.
        if(enterTubeStretch.isTweening) return;
        visualTF.StretchToZY(1.3f);
        visualStretch
        .TweenToYZ(1.3f)
        .setEaseLinear()
        .setLoopPingPong(-1)
        .setTime(0.06f)
        .setTweenId(ref enterTubeStretch);

        visualTF.TweenPos( tubeCenter, 1)
        .setEaseOutQuad()
        .setTime(2)
        .setTweenId(ref moveToTubeTween);
    }

    [Listen(GameEvent.离开传送带尽头)]
    void OnExitTubeEntrance()
    {
        visualTF.localPosition = visualTFStartPos;
        // Zero scale followed by an elastic recover makes the visual pop back in.
        visualTF.localScale = Vector3.zero;
        visualStretch.Recover()
        .setEaseOutElastic()
        .setOvershoot(4)
        .setTime(1)
        .setTweenId(ref visualStretchTween);
    }
}
