using UnityEngine;
using Aya.Events;

/// <summary>
/// Drives the cat while the toast is off; MainPlayer enables it.
/// </summary>
public class KittyPlayer : MonoListener
{
    public float enterTubeTime = 0.5f;
    public float tubeReach = 0.5f;
    public MainPlayer mainPlayer;
    public PlayerAnimation animation;
    public override bool ListenOnlyActive => false;

    InputController input;
    Vector3 directionVel;
    float enterTubeHold;
    bool inTube;

    void Awake()
    {
        base.Awake();
        // MainPlayer asks for tube entry while this stays disabled, so input is found here.
        input = FindObjectOfType<InputController>();
    }

    void Update()
    {
        if (inTube) return;

        directionVel.x = input.x;
        mainPlayer.UpdateVelocityX(directionVel, mainPlayer.smoothTime);
        mainPlayer.UpdateVelocityY();

        if (input.x < 0)
        {
            animation.FlipToLeft();
        }
        else if (input.x > 0)
        {
            animation.FlipToRight();
        }

        if (mainPlayer.isLanded)
        {
            animation.Play(input.x != 0 ? "Run" : "Idle");
            CheckEnterTube();
        }
    }

    /// <summary>
    /// Standing on a tube entrance and holding down squashes, then enters the tube.
    /// </summary>
    public void CheckEnterTube()
    {
        TubeEntrance entrance = null;
        foreach (var c in Physics.OverlapSphere(transform.position, tubeReach))
        {
            if (c.TryGetComponent(out TubeEntrance e)) entrance = e;
        }

        if (entrance == null || input.direction.y >= 0)
        {
            enterTubeHold = 0;
            animation.CancelPreEnterTubeSquash();
            return;
        }

        animation.PreEnterTubeSquash(entrance.transform.position);
        enterTubeHold += Time.deltaTime;
        if (enterTubeHold >= enterTubeTime)
        {
            enterTubeHold = 0;
            UEvent.Dispatch(GameEvent.进入传送带尽头, entrance);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The pick sensor is a trigger on the cat; the toast entering it is picked up.
        if (other.TryGetComponent(out ToastPlayer _))
        {
            mainPlayer.OnPickupToast();
        }
    }

    [Listen(GameEvent.进入传送带尽头)]
    void OnEnterTube()
    {
        inTube = true;
        animation.CancelPreEnterTubeSquash();
        mainPlayer.rigidbody.velocity = Vector3.zero;
    }

    [Listen(GameEvent.离开传送带尽头)]
    void OnExitTube(TubeEntrance tubeEntrance)
    {
        inTube = false;
        transform.position = tubeEntrance.transform.position;
    }
}
