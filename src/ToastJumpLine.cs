/*
 * Draws a dashed line whose dash offset loops from Start; ShowLine activates it, clears rotation
 * and aims its end along a direction.
 */
using Shapes;
using UnityEngine;

public class ToastJumpLine : MonoBehaviour
{
    public Line jumpLine;
    public float lineLength = 2;

    void Start()
    {
        LineOffsetTween();
    }

    void LineOffsetTween()
    {
        this.jumpLine.TweenDashOffset(1.0f)
            .setRepeat(-1)
            .setTime(0.3f);
    }

    public void ShowLine(Vector3 direction)
    {
        gameObject.SetActive(true);
        transform.rotation = Quaternion.identity;
        // Direction is not normalized: (1,0,0) gives an end of (2,0,0) at the default length.
        jumpLine.End = direction * lineLength;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }
}
