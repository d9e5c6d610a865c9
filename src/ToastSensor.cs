/*
 * Keeps an on/off flag, and on Trigger calls Activate on every target in order; SetState never
 * triggers.
 */
using UnityEngine;

public class ToastSensor : MonoBehaviour
{
    public TriggerTarget[] targets;
    public bool isOn;

    public void SetState(bool state)
    {
        isOn = state;
    }

    public void Trigger()
    {
        foreach (var t in targets)
        {
            t.Activate();
        }
    }
}
