/// <summary>
/// Turns 0-255 colour channel values into the 0-1 floats a Color takes.
/// </summary>
public static class ColorConversion
{
    public static float Red(int red)
    {
        return red / 255f;
    }

    public static float Green(int green)
    {
        return green / 255f;
    }

    public static float Blue(int blue)
    {
        return blue / 255f;
    }
}
