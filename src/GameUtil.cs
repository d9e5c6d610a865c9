/*
 * Small shared helpers: clip playback, vector component setters, rigidbody freezing, tag checks,
 * spins counted in turns, squash scales, and Vector2 used as a range.
 */
using UnityEngine;

public static class GameUtil
{
    public static void Play(AudioClip clip)
    {
        // Every clip plays at the world origin.
        AudioSource.PlayClipAtPoint(clip, Vector3.zero);
    }

    public static Vector3 SetX(this Vector3 v, float x) => new Vector3(x, v.y, v.z);

    public static Vector3 SetY(this Vector3 v, float y) => new Vector3(v.x, y, v.z);

    /// <summary>
    /// Zeroes velocity, then locks all axes. UnFreeze only restores the constraints it is given and
    /// leaves velocity at zero, so callers must keep the old constraints themselves.
    /// </summary>
    public static void Freeze(this Rigidbody rigidbody)
    {
        rigidbody.velocity = Vector3.zero;
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }

    public static void UnFreeze(this Rigidbody rigidbody, RigidbodyConstraints constraints)
    {
        rigidbody.constraints = constraints;
    }

    public static bool Is(this Collider collider, string tag) => collider.tag == tag;

    public static bool Is(this Collision collision, string tag) => collision.gameObject.tag == tag;

    /// <summary>
    /// Relative spins counted in turns: 0.5 is half a turn.
    /// </summary>
    public static LTDescr SpinZ(this Transform tf, float turns) => tf.SpinLocal(Vector3.forward, turns);

    public static LTDescr SpinY(this Transform tf, float turns) => tf.SpinLocal(Vector3.up, turns);

    /// <summary>
    /// Rotates 360 times turns degrees with time 1, so SpinZ(1) is one full turn; callers set the
    /// real duration with setTime.
    /// </summary>
    public static LTDescr SpinLocal(this Transform tf, Vector3 axis, float turns) =>
        LeanTween.rotateAroundLocal(tf.gameObject, axis, 360 * turns, 1);

    /// <summary>
    /// Stretches at once: the first axis times f, the second divided by f.
    /// </summary>
    public static void StretchToXY(this Transform tf, float f) => tf.localScale = new Vector3(f, 1 / f, tf.localScale.z);

    /// <summary>
    /// The y axis times f and z divided by f: f = 1.4 gives y 1.4 and z about 0.714, ignoring their
    /// current values.
    /// </summary>
    public static void StretchToYZ(this Transform tf, float f) => tf.localScale = new Vector3(tf.localScale.x, f, 1 / f);

    public static void StretchToZY(this Transform tf, float f) => tf.localScale = new Vector3(tf.localScale.x, 1 / f, f);

    // A Vector2 as a range from x to y.
    public static float Clamp(this Vector2 range, float v) => Mathf.Clamp(v, range.x, range.y);

    /// <summary>
    /// Mathf.Lerp clamps t to 0 to 1, so (2, 6) with t 0.5 gives 4 and t 2 gives 6.
    /// </summary>
    public static float ClampLerp(this Vector2 range, float t) => Mathf.Lerp(range.x, range.y, t);

    /// <summary>
    /// Gives the larger end whichever order the range is written in.
    /// </summary>
    public static float Max(this Vector2 range) => Mathf.Max(range.x, range.y);
}
