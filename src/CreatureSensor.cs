using System.Linq;
using UnityEngine;

public class CreatureSensor : MonoBehaviour
{
    public float radius = 0.3f;
    public int pressure;

    /// <summary>
    /// Counts the creatures (tagged "Player") in reach.
    /// </summary>
    public void Pulse()
    {
        pressure = Physics.OverlapSphere(transform.position, radius).Count(c => c.Is("Player"));
    }
}
