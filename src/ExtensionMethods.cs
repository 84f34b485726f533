using UnityEngine;

public static class ExtensionMethods
{
    /// <summary>
    /// Linear and unclamped: 5 mapped from 0–10 into 0–100 gives 50.
    /// </summary>
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
