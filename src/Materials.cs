using UnityEngine;

/// <summary>
/// Shared materials made from shaders, created on first use.
/// </summary>
public static class Materials
{
    static Material _singleColorMat;

    /// <summary>
    /// Draws a sprite's shape in one flat colour.
    /// </summary>
    public static Material singleColorMat
    {
        get
        {
            if (_singleColorMat == null)
            {
                _singleColorMat = new Material(Shader.Find("Sprites/SingleColor"));
            }
            return _singleColorMat;
        }
    }
}
