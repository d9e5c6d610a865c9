/// <summary>
/// A handle to one tween; a default one is not tweening.
/// </summary>
public struct TweenID
{
    LTDescr tween;

    public TweenID(LTDescr tween)
    {
        this.tween = tween;
    }

    public bool isTweening => tween != null && !tween.done;

    public bool Is(LTDescr other) => tween == other;

    public void Cancel()
    {
        if (isTweening) LeanTween.cancel(tween);
    }

    public void SkipToEnd()
    {
        if (isTweening) tween.SkipToEnd();
    }
}
