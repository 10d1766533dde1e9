using UnityEngine;

/// <summary>
/// Colours from hue, saturation and value.
/// </summary>
public static class HueToColorUtility
{
    /// <summary>
    /// hsv holds hue (0..360), saturation and value (0..1); alpha is the last argument.
    /// </summary>
    public static Color GetColor(Vector3 hsv, int alpha)
    {
        float h = (hsv.x % 360f + 360f) % 360f / 60f, s = hsv.y, v = hsv.z;
        float c = v * s, x = c * (1 - Mathf.Abs(h % 2 - 1)), m = v - c;
        Vector3 rgb = h < 1 ? new Vector3(c, x, 0) : h < 2 ? new Vector3(x, c, 0) : h < 3 ? new Vector3(0, c, x)
                    : h < 4 ? new Vector3(0, x, c) : h < 5 ? new Vector3(x, 0, c) : new Vector3(c, 0, x);
        return new Color(rgb.x + m, rgb.y + m, rgb.z + m, alpha);
    }
}
