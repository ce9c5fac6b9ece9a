// Stands in for Photon PUN classic's global Extensions class: only its AlmostEquals overloads.
using UnityEngine;

public static class Extensions
{
    /// <summary>True when the squared distance between the points is below sqrMagnitudePrecision.</summary>
    public static bool AlmostEquals(this Vector3 target, Vector3 second, float sqrMagnitudePrecision)
    {
        return (target - second).sqrMagnitude < sqrMagnitudePrecision;
    }

    public static bool AlmostEquals(this float target, float second, float floatDiff)
    {
        return Mathf.Abs(target - second) < floatDiff;
    }
}
