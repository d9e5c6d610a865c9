// Stand-in for the Shapes library: a line with its end point and dash offset, drawn by nothing.
using UnityEngine;

namespace Shapes
{
    public class Line : MonoBehaviour
    {
        public Vector3 End;
        public float DashOffset;
    }
}
