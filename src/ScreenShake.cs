/*
 * Shakes the camera toward rest plus (amount, amount) and back twice, 0.05 s per leg. Each shake
 * first snaps to the position saved in Awake and replaces any shake still running, so repeated
 * shakes never drift.
 */
using UnityEngine;

/// <summary>
/// On the camera; shakes it around where it stood.
/// </summary>
public class ScreenShake : MonoBehaviour
{
    public float lightAmount = 0.1f;

    static ScreenShake instance;
    Vector3 restPos;
    TweenID shakeTween;

    void Awake()
    {
        instance = this;
        restPos = transform.localPosition;
    }

    public static void LightShake()
    {
        // Uses whichever ScreenShake ran Awake last.
        instance.Shake(instance.lightAmount);
    }

    void Shake(float amount)
    {
        transform.localPosition = restPos;
        transform.TweenLocalPos(restPos + new Vector3(amount, amount, 0), 1)
            .setTime(0.05f)
            .setLoopPingPong(2)
            .setTweenId(ref shakeTween);
    }
}
