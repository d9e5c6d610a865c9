using UnityEngine;

/// <summary>
/// Floats left in the air; landing refills it.
/// </summary>
public class ButterPower : MonoBehaviour
{
    public int maxPower = 1;
    public int power;

    public bool hasPower => power > 0;

    void Awake()
    {
        Refill();
    }

    public void Use()
    {
        power--;
    }

    public void Refill()
    {
        power = maxPower;
    }
}
