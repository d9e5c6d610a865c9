/*
 * Animates the toast visual with an endless spin of one turn per spinTime and a landing squash.
 * The squash jumps to 1.4 wide and 1/1.4 tall, then springs back over 0.5 s to the scale saved in
 * Start. Spin and stretch each keep one TweenID, so a new call replaces the old.
 */
using UnityEngine;

public class ToastPlayerAnimation : MonoBehaviour
{
    public float spinTime = 0.4f;
    public Transform visualTF;

    StretchTween visualStretch = StretchTween.LockZ();
    TweenID spinTween;
    TweenID stretchTween;

    void Start()
    {
        visualStretch.BindTo(visualTF);
    }

    public void Spin()
    {
        visualTF.SpinZ(1)
            .setRepeat(-1)
            .setTime(spinTime)
            .setTweenId(ref spinTween);
    }

    public void EndSpin()
    {
        spinTween.Cancel();
        visualTF.localRotation = Quaternion.identity;
    }

    public void LandStretch()
    {
        visualTF.StretchToXY(1.4f);
        visualStretch.Recover()
            .setEaseOutElastic()
            .setTime(0.5f)
            .setTweenId(ref stretchTween);
    }

    public void ResetStretch()
    {
        visualStretch.Recover()
            .setTime(0.1f)
            .setTweenId(ref stretchTween);
    }
}
