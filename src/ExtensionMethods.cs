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

    /// <summary>
    /// Seeks to a fraction of the clip, rounded up to a whole frame: 0.25 of 1201 frames is 300.25,
    /// which seeks to frame 301. The end seeks to the last frame, and a clip not yet prepared (no
    /// frames) to frame 0.
    /// </summary>
    public static void SeekToFraction(this UnityEngine.Video.VideoPlayer player, float fraction)
    {
        player.frame = Mathf.Min(Mathf.CeilToInt(fraction * player.frameCount), Mathf.Max(0, (int)player.frameCount - 1));
    }
}
