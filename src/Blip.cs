using UnityEngine;

public class Blip : MonoBehaviour
{
    public float time = 0.15f;

    /// <summary>
    /// Pops up from nothing and back once.
    /// </summary>
    public void Play()
    {
        transform.localScale = Vector3.zero;
        transform.TweenScale(Vector3.one, 1)
            .setEaseOutQuad()
            .setTime(time)
            .setLoopPingPong(1);
    }
}
