/// <summary>
/// Layer masks of the sprites that are clicked: GUI buttons and flags (DropScript).
/// </summary>
public static class SpriteLayer
{
    public const int GUI = LayerMasks.guiLayerMask;
    public const int DROPSCRIPT = LayerMasks.flagMask;
}
