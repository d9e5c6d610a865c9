using UnityEngine;

/// <summary>
/// Squash and stretch around the scale a transform had when bound; a locked axis is left alone.
/// </summary>
public class StretchTween
{
    bool lockX;
    bool lockZ;
    Transform target;
    Vector3 restScale;

    public static StretchTween LockX() => new StretchTween { lockX = true };

    public static StretchTween LockZ() => new StretchTween { lockZ = true };

    public void BindTo(Transform tf)
    {
        target = tf;
        restScale = tf.localScale;
    }

    public LTDescr Recover() => target.TweenScale(restScale, 1);

    public LTDescr TweenToXY(float f) => TweenTo(new Vector3(restScale.x * f, restScale.y / f, restScale.z));

    public LTDescr TweenToYZ(float f) => TweenTo(new Vector3(restScale.x, restScale.y * f, restScale.z / f));

    LTDescr TweenTo(Vector3 scale)
    {
        return target.TweenScale(new Vector3(lockX ? restScale.x : scale.x, scale.y, lockZ ? restScale.z : scale.z), 1);
    }
}
