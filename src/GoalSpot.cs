/*
 * When an object with a MainPlayer enters, dispatches GameEvent.进入传送带 with this spot.
 */
using UnityEngine;
using Aya.Events;

public class GoalSpot : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out MainPlayer _))
        {
            UEvent.Dispatch(GameEvent.进入传送带, this);
        }
    }
}
