using UnityEngine;

public class Flicker : MonoBehaviour
{
    public float interval = 0.5f;

    TweenID blinkTween;

    public void Blink()
    {
        this.Every(interval, () => gameObject.SetActive(!gameObject.activeSelf))
            .setTweenId(ref blinkTween);
    }

    /// <summary>
    /// Stops blinking and leaves the text shown.
    /// </summary>
    public void Reset()
    {
        blinkTween.Cancel();
        gameObject.SetActive(true);
    }
}
