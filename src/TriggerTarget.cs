/*
 * Base for what a ToastSensor sets off; each subclass defines Activate.
 */
using UnityEngine;

public abstract class TriggerTarget : MonoBehaviour
{
    public abstract void Activate();
}
