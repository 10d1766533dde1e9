using UnityEngine;
using Welrinor;

/// <summary>
/// Downloaded pictures.
/// </summary>
public class DownloadImage : WelrinorSingleton<DownloadImage>
{
    /// <summary>
    /// A failed download leaves no texture, or the 8 by 8 "missing" one.
    /// </summary>
    public bool IsValidTex2D(Texture2D texture)
    {
        return texture != null && !(texture.width == 8 && texture.height == 8);
    }
}
