/*
 * Marks a tube end and holds the spline the tube follows.
 */
using UnityEngine;
using Dreamteck.Splines;

public class TubeEntrance : MonoBehaviour
{
    public SplineComputer spline;
}
