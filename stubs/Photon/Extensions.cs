// Stands in for Photon PUN classic's global Extensions class: only its AlmostEquals overloads.
using UnityEngine;

public static class Extensions
{
    /// <summary>True when the points lie closer than the given distance.</summary>
    public static bool AlmostEquals(this Vector3 target, Vector3 second, float precision)
    {
        return (target - second).magnitude < precision;
    }

    public static bool AlmostEquals(this float target, float second, float floatDiff)
    {
        return Mathf.Abs(target - second) < floatDiff;
    }
}
