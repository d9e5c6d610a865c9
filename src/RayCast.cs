using UnityEngine;

public class RayCast : MonoBehaviour
{
    public float maxDistance = 100;
    public RaycastHit[] hitResult = new RaycastHit[1];
    public Vector3 hitPos;

    /// <summary>
    /// Casts once; hitResult[0] is the nearest hit.
    /// </summary>
    public void CastOne(Vector3 origin, Vector3 direction)
    {
        Physics.Raycast(origin, direction, out hitResult[0], maxDistance);
        hitPos = hitResult[0].point;
    }
}
