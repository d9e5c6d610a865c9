/*
 * Drives the assembled player. Each frame it reads InputController, smooths horizontal velocity,
 * handles a normal jump and a butter-powered float jump, and picks Run or Idle animations. Control
 * is handed back and forth with KittyPlayer: OnAssembled enables this component and disables
 * kittyPlayer, and OnDisAssembled does the reverse. Start chooses between them from whether
 * toastVisual is active. Disassemble detaches toastPlayer and launches it, and OnPickupToast
 * reattaches it through Assemble. Landing comes from collisions whose contact normal points almost
 * straight up, which resets jump state and refills butter power.
 */
using UnityEngine;
using Aya.Events;
using UnityEngine.Events;

public class MainPlayer : MonoListener
{
    [Header("Parmas")]
    public float moveSpeed = 2f;
    public float smoothTime = 0.2f;

    [Header("Jump")]
    public float jumpForce = 2f;
    public float floatForce = 2f;
    public float fallMultiplier = 2f;
    public float lowJumpMultiplier = 2f;

    [Header("Out Ref")] public ToastPlayer toastPlayer;
    [Header("In Ref")] public KittyPlayer kittyPlayer;

    public GameObject toastVisual;
    public GameObject pickSensorGO;
    public Blip blip;
    public PlayerAnimation animation;
    public new Rigidbody rigidbody;
    public CatoSFX sfx;

    /// <summary>
    /// Assembled state is just toastVisual's active flag, so anything that toggles that GameObject
    /// changes it.
    /// </summary>
    public bool isAssembled => toastVisual.activeSelf;
    public bool isLanded;
    /// <summary>
    /// True after landing; cleared by a jump press while airborne, after which presses spend butter
    /// power instead.
    /// </summary>
    public bool isFirstJump;
    public override bool ListenOnlyActive => false;

    InputController input;
    ButterPower butterPower;
    /// <summary>
    /// Smoothed input direction; it is scaled by moveSpeed only when written to the rigidbody.
    /// </summary>
    [HideInInspector] public Vector3 deltaVel;
    /// <summary>
    /// SmoothDamp's running velocity, kept between frames so the damping stays continuous.
    /// </summary>
    Vector3 dampVel;
    Vector3 directionVel;

    void Start()
    {
        input = FindObjectOfType<InputController>();
        butterPower = FindObjectOfType<ButterPower>();

        if (isAssembled)
        {
            OnAssembled();
        }
        else
        {
            OnDisAssembled();
        }
    }

    public void UpdateVelocityX(Vector3 _directionVel, float _smoothTime)
    {
        // Only x is driven here; y is left to physics and UpdateVelocityY. Example: input x steps
        // from 0 to 1, so deltaVel.x eases toward 1 over about smoothTime (0.2 s), and x velocity
        // approaches 1 * moveSpeed = 2.
        deltaVel = Vector3.SmoothDamp(deltaVel, _directionVel, ref dampVel, _smoothTime, 100f, Time.deltaTime);
        rigidbody.velocity = rigidbody.velocity.SetX(deltaVel.x * moveSpeed);
    }

    /// <summary>
    /// 下落加速
    /// </summary>
    public void UpdateVelocityY()
    {
        if (rigidbody.velocity.y < 0)
        {
            // Adds (fallMultiplier - 1) extra gravity, so falling feels fallMultiplier times
            // gravity; with 2 that doubles it.
            rigidbody.velocity += Vector3.up * Physics.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
        }

        // Releasing jump while still rising on the first jump adds extra gravity and cuts the jump
        // short; float jumps are exempt because isFirstJump is false then.
        if (isFirstJump && rigidbody.velocity.y > 0 && !input.JumpButton)
        {
            rigidbody.velocity += Vector3.up * Physics.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
        }
    }

    void Update()
    {
        directionVel.x = input.x;
        UpdateVelocityX(directionVel, smoothTime);

        if (input.x < 0)
        {
            animation.FlipToLeft();
        }
        else if (input.x > 0)
        {
            animation.FlipToRight();
        }

        // Disassemble wins over jumping in the same frame; it disables this component, but the
        // rest of this Update still runs.
        if (input.Disassemble)
        {
            Disassemble();
        }

        else if (input.JumpButtonDown)
        {
            // The sound plays on every press, even when neither jump branch fires.
            GameUtil.Play(sfx.catoJump);

            if (isFirstJump)
            {
                if (isLanded)
                {
                    rigidbody.velocity = rigidbody.velocity.SetY(jumpForce);
                    isLanded = false;

                    animation.JumpStretch();
                    animation.Play("Jump");
                }
                else
                {
                    // This press falls through to the butter check below, so the first mid-air
                    // press already floats if power remains.
                    isFirstJump = false;
                }
            }

            if (!isFirstJump && butterPower.hasPower)
            {
                rigidbody.velocity = rigidbody.velocity.SetY(floatForce);

                animation.SkipRotation();
                animation.AntiGravitySpin();
                butterPower.Use();
            }
        }
        else if (isLanded)
        {
            // Only reached when neither disassembling nor jumping this frame.
            if (input.x != 0)
            {
                animation.Play("Run");
            }
            else
            {
                animation.Play("Idle");
            }
        }

        UpdateVelocityY();
        
        if(isLanded)
        {
            kittyPlayer.CheckEnterTube();
        }
    }

    void Assemble()
    {
        // Visual is shown before OnAssembled, which re-enables this component and zeroes vertical
        // velocity.
        toastVisual.SetActive(true);
        toastPlayer.gameObject.SetActive(false);
        blip.Play();
        GameUtil.Play(sfx.catoAssemble);
        animation.StretchVisual();
        OnAssembled();
        UEvent.Dispatch(GameEvent.应用选择取消吐司);
    }

    void Disassemble()
    {
        GameUtil.Play(sfx.catoDisassemble);
        toastVisual.SetActive(false);
        toastPlayer.gameObject.SetActive(true);
        // Unparented so the launched toast moves independently of the player.
        toastPlayer.transform.parent = null;
        toastPlayer.transform.position = toastVisual.transform.position;
        toastPlayer.LaunchUp();
        // The facing is the flip in the rotation visual's scale, so it is read with that scale.
        toastPlayer.UpdateDirectionByMainPlayer(animation.visualRotationTF.TransformVector(Vector3.forward));
        animation.SkipRotation();
        OnDisAssembled();
        UEvent.Dispatch(GameEvent.应用选择吐司);
    }

    void OnDisAssembled()
    {
        // Hands movement to kittyPlayer and shows the pick sensor so the toast can be collected
        // again.
        kittyPlayer.enabled = true;
        this.enabled = false;
        pickSensorGO.SetActive(true);
    }

    void OnAssembled()
    {
        kittyPlayer.enabled = false;
        this.enabled = true;
        rigidbody.velocity = rigidbody.velocity.SetY(0);
        pickSensorGO.SetActive(false);
    }

    void ToggleAssembleVisual()
    {
        // Changes only the three GameObjects, with no controller handoff or effects.
        var b = !isAssembled;
        toastVisual.SetActive(b);
        pickSensorGO.SetActive(!b);
        toastPlayer.gameObject.SetActive(!b);
    }

    public void OnPickupToast()
    {
        Assemble();
    }

    void OnCollisionEnter(Collision other)
    {
        // cos 0.98 is about 11.5 degrees, so only contacts within that of straight up count as
        // landing; walls and ceilings are ignored.
        var upDot = Vector3.Dot(other.GetContact(0).normal, Vector3.up);
        if(upDot > 0.98f)
        {
            OnLanded();
        }
    }

    void OnLanded()
    {
        // The landing sound plays only on the transition, but state is reset on every qualifying
        // contact.
        if(!isLanded)
        {
            GameUtil.Play(sfx.kittyLand);
        }

        isLanded = true;
        isFirstJump = true;
        butterPower.Refill();

        animation.SkipRotation();
        animation.Play("Idle");
    }

    [Listen(GameEvent.进入传送带)]
    public void EnterPortal(GoalSpot goalSpot)
    {
        // Disabling stops input handling while the body is frozen and tweened onto the goal.
        this.enabled = false;

        rigidbody.velocity = Vector3.zero;
        rigidbody.Freeze();

        var pos = goalSpot.transform.position;
        transform.TweenPos(pos, 1).setEaseOutBack().setOvershoot(2f).setTime(0.7f);

        var toPort = animation.EnterPortalSpin();
        // The completion dispatch is tied to the scale tween returned by EnterPortalSpin, not to
        // the position tween.
        toPort.setOnStart(() =>
        {
            GameUtil.Play(sfx.toPortal);
        }).setOnComplete(() =>
        {
            this.Dispatch(GameEvent.传送完成);
        });
    }

    [Listen(GameEvent.禁止使用吐司)]
    void OnDisableAssemble()
    {
        // Hides the sensor that OnDisAssembled otherwise turns on.
        pickSensorGO.SetActive(false);
    }

    [Listen(GameEvent.离开传送带尽头)]
    void OnExitTubeEntrance(TubeEntrance tubeEntrance)
    {
        GameUtil.Play(sfx.kittyExitTube);
    }

    [Listen(GameEvent.进入传送带尽头)]
    void OnEnterTubeEntrance(TubeEntrance tubeEntrance)
    {
        GameUtil.Play(sfx.kittyEnterTube);

        // Reaching a tube end while assembled forces the toast off first.
        if(isAssembled)
        {
            Disassemble();
        }
    }
}
