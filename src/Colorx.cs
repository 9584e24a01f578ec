using UnityEngine;

/// <summary>
/// Colour helpers.
/// </summary>
public static class Colorx
{
    /// <summary>
    /// Moves each channel of from t of the way toward to; t is clamped to 0..1.
    /// </summary>
    public static Color Slerp(Color from, Color to, float t)
    {
        t = Mathf.Clamp01(t);
        return new Color(from.r + (to.r - from.r) * t,
                         from.g + (to.g - from.g) * t,
                         from.b + (to.b - from.b) * t,
                         from.a + (to.a - from.a) * t);
    }
}
