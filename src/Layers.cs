/// <summary>
/// Layers the looping camera draws apart, each as its index (LAYER) and its mask bit (BIT).
/// </summary>
public static class Layers
{
    public struct Layer
    {
        public int LAYER;
        public int BIT { get { return 1 << LAYER; } }

        public Layer(int layer)
        {
            LAYER = layer;
        }
    }

    /// <summary>
    /// Index 24 is free in LayerMasks' list.
    /// </summary>
    public static readonly Layer player = new Layer(24);
    public static readonly Layer allBackground = new Layer(LayerMasks.layerIndexOfBackground);
    /// <summary>
    /// The loop border quads, which keep the camera going round.
    /// </summary>
    public static readonly Layer cameraSustain = new Layer(LayerMasks.layerIndexOfLoopableBorder);
}
