/*
 * Drives a toast that sticks to whatever it hits and jumps diagonally off it. Collisions go to
 * OnHitGlass or OnHitWall, which zero velocity, turn the toast so its up matches the contact
 * normal and sort that normal into a Direction. Wall landings then either freeze the body briefly
 * (normal facing down) or show the aim line. Update polls InputController each frame to jump and,
 * on upward-facing surfaces, to change aim. Start must run before SetFreeze(false), since it
 * caches the constraints that unfreezing restores.
 */
using UnityEngine;

public class ToastPlayer : MonoBehaviour
{
    public ToastJumpLine jumpLine;
    public ToastPlayerAnimation animation;
    public Rigidbody rigidbody;

    public CatoSFX sfx;

   [Space] public float launchVel;
    public float jumpVel;

    public enum Direction
    {
        LEFT,
        RIGHT,
        UP,
        DOWN
    }

    /// <summary>
    /// Both are 45-degree unit vectors, e.g. left is about (-0.707, 0.707, 0), so every jump rises
    /// as much as it moves sideways.
    /// </summary>
    private readonly Vector3 LeftDirection = (Vector3.up + Vector3.left).normalized;
    private readonly Vector3 RightDirection = (Vector3.up + Vector3.right).normalized;

    public Direction moveDirection = Direction.LEFT;
    private InputController input;
    private Direction toastDir = Direction.LEFT;

    /// <summary>
    /// Jumping is enabled purely by the jump line's visibility, so every Hide call also blocks
    /// jumps.
    /// </summary>
    private bool canJump => jumpLine.gameObject.activeSelf;

    /// <summary>
    /// Any value other than LEFT, including UP or DOWN, gives the right diagonal.
    /// </summary>
    private Vector3 forceDirection => moveDirection == Direction.LEFT ? LeftDirection : RightDirection;

    private void Start()
    {
        input = FindObjectOfType<InputController>();
        // Cached so unfreezing restores the original constraints rather than clearing them.
        rigidbodyConstraints = rigidbody.constraints;
    }

    public void LaunchUp()
    {
        jumpLine.Hide();
        animation.Spin();
        // Clearing velocity first makes the launch height independent of prior motion.
        rigidbody.velocity = Vector3.zero;
        rigidbody.AddForce(Vector3.up * launchVel, ForceMode.Impulse);
    }

    public void UpdateDirectionByMainPlayer(Vector3 mainPlayerForward)
    {
        // A forward with no leftward part, such as straight along z (dot 0), picks RIGHT.
        if (Vector3.Dot(mainPlayerForward, Vector3.left) > 0)
        {
            moveDirection = Direction.LEFT;
        }
        else
        {
            moveDirection = Direction.RIGHT;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (GameUtil.Is(other, "Glass"))
        {
            OnHitGlass(other);
        }
        else
        {
            var contact = other.GetContact(0);
            OnHitWall(contact.normal);
        }
    }

    private void OnHitGlass(Collision other)
    {
        var contact = other.GetContact(0);
        transform.up = contact.normal;
        var direction = GetToastDirection(contact.normal);
        // Only side-facing glass changes moveDirection; UP or DOWN keep the old one. The jump line
        // is not shown here.
        if (direction == Direction.LEFT)
        {
            moveDirection = Direction.LEFT;       
        }
        else if (direction == Direction.RIGHT)
        {
            moveDirection = Direction.RIGHT;
        }
        animation.EndSpin();
        GameUtil.Play(sfx.toastLandOnGlass);
        rigidbody.velocity = Vector3.zero; 
    }

    public void OnHitWall(Vector3 normal)
    {
        rigidbody.velocity = Vector3.zero;
        GameUtil.Play(sfx.toastLandOnWall);
        animation.EndSpin();
        ScreenShake.LightShake();
        transform.up = normal;
        toastDir = GetToastDirection(transform.up);
        // Facing down (ceiling) hides the line and freezes, then After with 1 schedules the
        // unfreeze.
        if (toastDir == Direction.DOWN)
        {
            jumpLine.Hide();
            SetFreeze(true);
            this.After(1, () => SetFreeze(false));
            return;
        }
        if (toastDir==Direction.UP)
        {
            jumpLine.ShowLine(forceDirection);
            animation.LandStretch();
            return;
        }
        // The normal points away from the wall, so a wall on the toast's right gives LEFT and it
        // jumps back left.
        moveDirection = toastDir;
        jumpLine.ShowLine(forceDirection);
        animation.LandStretch();
    }

    public void ToastJump()
    {
        GameUtil.Play(sfx.toastJump);
        rigidbody.AddForce(forceDirection * jumpVel,ForceMode.Impulse);
        jumpLine.Hide();
        animation.ResetStretch();
        animation.Spin();
    }

    /// <summary>
    /// Picks the axis with the largest dot product, starting at DOWN. Comparisons are strict, so
    /// ties keep the earlier winner: (-0.707, 0.707, 0) scores 0.707 for both UP and LEFT and
    /// returns UP.
    /// </summary>
    private Direction GetToastDirection(Vector3 normal)
    {
        var direction = Direction.DOWN;
        var maxVal = Vector3.Dot(normal, Vector3.down);
        var upValue = Vector3.Dot(normal, Vector3.up);
        var leftValue = Vector3.Dot(normal, Vector3.left);
        var rightVal = Vector3.Dot(normal, Vector3.right);
        if (upValue>maxVal)
        {
            direction = Direction.UP;
            maxVal = upValue;
        }
        
        if (leftValue>maxVal)
        {
            direction = Direction.LEFT;
            maxVal = leftValue;
        }
        
        if (rightVal>maxVal)
        {
            direction = Direction.RIGHT;
            maxVal = rightVal;
        }      

        return direction;
    }

    private RigidbodyConstraints rigidbodyConstraints;
    
    
    private void Update()
    {
        // ToastJump hides the line, so the canJump check below then returns in the same frame.
        if (input.JumpButtonDown && canJump)
        {
            ToastJump();
        }

        if (!canJump)
        {
            return;
        }
        // Aim can change only on upward-facing surfaces; on walls the wall fixes moveDirection.
        if (toastDir==Direction.UP)
        {
            // Toggle takes priority over the explicit left and right inputs.
            if (input.ToastDirectionToggle)
            {
                if (moveDirection==Direction.LEFT)
                {
                    moveDirection = Direction.RIGHT;                    
                }
                else
                {
                    moveDirection = Direction.LEFT;
                }
                jumpLine.ShowLine(forceDirection);
                GameUtil.Play(sfx.toastSwitchDirection);
            }
            else if (input.ToastDirectionLeft)
            {
                moveDirection = Direction.LEFT;
                jumpLine.ShowLine(forceDirection);
                GameUtil.Play(sfx.toastSwitchDirection);
            }
            else if (input.ToastDirectionRight)
            {
                moveDirection = Direction.RIGHT;
                jumpLine.ShowLine(forceDirection);
                GameUtil.Play(sfx.toastSwitchDirection);
            }
        }
    }

    public void SetFreeze(bool state)
    {
        if (state)
        {
            // Freezing hides the line, which disables jumping; unfreezing does not show it again.
            GameUtil.Freeze(rigidbody);
            animation.EndSpin();
            jumpLine.Hide();
        }
        else
        {
            GameUtil.UnFreeze(rigidbody,rigidbodyConstraints);
        }
    }
}
