/*
 * Maps fixed keys to inputs: arrows for the axes, Space for jump both held and pressed, and X, C,
 * A and D for the toast actions. Nothing sets active back to true once DeActive has run.
 */
using UnityEngine;

/// <summary>
/// The keyboard, one key an action; DeActive quiets the game-play answers but not AnyButtonDown.
/// </summary>
public class InputController : MonoBehaviour
{
    bool active = true;

    public bool AnyButtonDown => Input.anyKeyDown;
    public float x => Axis(KeyCode.LeftArrow, KeyCode.RightArrow);
    public Vector3 direction => new Vector3(x, Axis(KeyCode.DownArrow, KeyCode.UpArrow), 0);
    public bool JumpButton => active && Input.GetKey(KeyCode.Space);
    public bool JumpButtonDown => Down(KeyCode.Space);
    public bool Disassemble => Down(KeyCode.X);
    public bool ToastDirectionToggle => Down(KeyCode.C);
    public bool ToastDirectionLeft => Down(KeyCode.A);
    public bool ToastDirectionRight => Down(KeyCode.D);

    public void DeActive()
    {
        active = false;
    }

    bool Down(KeyCode key) => active && Input.GetKeyDown(key);

    float Axis(KeyCode negative, KeyCode positive)
    {
        if (!active) return 0;
        // Each axis is -1, 0 or 1; holding both keys gives 1 - 1 = 0.
        return (Input.GetKey(positive) ? 1 : 0) - (Input.GetKey(negative) ? 1 : 0);
    }
}
