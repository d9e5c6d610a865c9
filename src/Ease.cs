/*
 * Turns an inspector curve into a LeanTweenType of a chosen direction by stripping InOut, In and
 * Out from the enum name and rebuilding it. For example Out(InBack) gives easeOutBack, and Linear
 * gives linear in every direction.
 */
using System;

/// <summary>
/// The curve chosen in the inspector; EaseType keeps its family and sets the direction.
/// </summary>
public enum Ease
{
    Linear,
    InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InSine, OutSine, InOutSine,
    InExpo, OutExpo, InOutExpo, InBack, OutBack, InOutBack, InElastic, OutElastic, InOutElastic,
    InBounce, OutBounce, InOutBounce
}

public static class EaseType
{
    public static LeanTweenType In(Ease ease) => Of("In", ease);

    public static LeanTweenType Out(Ease ease) => Of("Out", ease);

    public static LeanTweenType InOut(Ease ease) => Of("InOut", ease);

    static LeanTweenType Of(string direction, Ease ease)
    {
        var family = ease.ToString().Replace("InOut", "").Replace("In", "").Replace("Out", "");
        return family == "Linear" ? LeanTweenType.linear : Enum.Parse<LeanTweenType>("ease" + direction + family);
    }
}
