// Stand-in for the Dreamteck.Splines library: a spline is a polyline through its points, and a
// percent is a share of its length.
using UnityEngine;

namespace Dreamteck.Splines
{
    public struct SplineSample
    {
        public double percent;
        public Vector3 position;
    }

    public class SplineComputer : MonoBehaviour
    {
        public Vector3[] points;

        float Segment(int i) => Vector3.Distance(points[i], points[i + 1]);

        public double CalculateLength(double from = 0, double to = 1)
        {
            var length = 0f;
            for (var i = 0; i + 1 < points.Length; i++) length += Segment(i);
            return length * (to - from);
        }

        public SplineSample Project(Vector3 point)
        {
            var best = new SplineSample { position = points[0] };
            float walked = 0, bestDistance = float.MaxValue;
            for (var i = 0; i + 1 < points.Length; i++)
            {
                var along = points[i + 1] - points[i];
                var t = Mathf.Clamp01(Vector3.Dot(point - points[i], along) / Vector3.Dot(along, along));
                var onSpline = points[i] + along * t;
                if (Vector3.Distance(point, onSpline) < bestDistance)
                {
                    bestDistance = Vector3.Distance(point, onSpline);
                    best = new SplineSample { position = onSpline, percent = (walked + Segment(i) * t) / CalculateLength() };
                }
                walked += Segment(i);
            }
            return best;
        }

        // The point at that distance along the spline and the direction it runs there.
        internal (Vector3 position, Vector3 direction) At(float distance)
        {
            var i = 0;
            for (; i + 2 < points.Length && distance > Segment(i); i++) distance -= Segment(i);
            var along = points[i + 1] - points[i];
            return (points[i] + along.normalized * Mathf.Clamp(distance, 0, Segment(i)), along.normalized);
        }
    }

    public class SplinePositioner : MonoBehaviour
    {
        public SplineComputer spline;
        // The distance along the spline.
        public double position;

        public void SetDistance(float distance)
        {
            position = distance;
            var (point, direction) = spline.At(distance);
            transform.position = point;
            transform.rotation = Quaternion.FromToRotation(Vector3.forward, direction);
        }
    }
}
