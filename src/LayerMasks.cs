/// <summary>
/// Collects physics layer indexes and the bit masks built from them, so raycasts and overlap
/// queries can name layers by constant. Each mask is 1 shifted left by a layer index. The derived
/// masks OR several of these together, so one query hits any of the listed layers.
/// </summary>
public static class LayerMasks
{
    //Indexes
    public const int layerIndexOfDefault = 0;
    public const int layerIndexOfWater = 4;
    public const int layerIndexOfUI = 5;
    public const int layerIndexOfGUI = 11;
    public const int layerIndexOfStaticBackground = 16;
    public const int layerIndexOfLoopableBorder = 17;
    public const int layerIndexOfBackground = 20;
    public const int layerIndexOfAllObsticle = 21;
    public const int layerIndexOfBoarders = 22;
    public const int layerIndexOfRabbitNoCollider = 23;
    public const int layerIndexOfBridge = 25;
    public const int layerIndexOfMovementBlock = 26;
    public const int layerIndexOfCow = 28;
    public const int layerIndexOfMiniMapGUI = 29;
    public const int layerIndexOfVariableBlocker = 31;
    
    //Masks
    //Built Ins
    public const int defaultLayerMask = 1 << layerIndexOfDefault;
    /// <summary>
    /// Bit n of a mask stands for layer n, so the water index 4 gives 1 &lt;&lt; 4 = 16.
    /// </summary>
    public const int waterLayerMask = 1 << layerIndexOfWater;
    //Mod Base
    public const int bunnyLayerMask = 1 << 8;
    /// <summary>
    /// This mask and the bunny, flag, wheat, soldier and farmer masks shift literal indexes that
    /// have no named index constant.
    /// </summary>
    public const int groundLayerMask = 1 << 13;
    public const int guiLayerMask = 1 << layerIndexOfGUI;
    public const int staticBackgroundLayerMask = 1 << layerIndexOfStaticBackground;
    public const int flagMask = 1 << 19;
    public const int backgroundMask = 1 << layerIndexOfBackground;
    public const int wheatMask = 1 << 12;
    public const int soldierMask = 1 << 10;
    public const int farmerMask = 1 << 9;
    public const int bordersMask = 1 << layerIndexOfBoarders;
    public const int loopableBorderMask = 1 << layerIndexOfLoopableBorder;
    
    public const int allObsticleMask = 1 << layerIndexOfAllObsticle;

    public const int rabbitNoColliderMask = 1 << layerIndexOfRabbitNoCollider;

    public const int BridgeMask = 1 << layerIndexOfBridge;
    public const int movementBlockLayer = 1 << layerIndexOfMovementBlock;
    public const int cowMask = 1 << layerIndexOfCow;
    public const int miniMapGUIMask = 1 << layerIndexOfMiniMapGUI;
    /// <summary>
    /// Index 31 is the highest of Unity's 32 layers, and 1 &lt;&lt; 31 sets the sign bit, so this
    /// mask is negative as an int.
    /// </summary>
    public const int variableBlockerMask = 1 << layerIndexOfVariableBlocker;
    //derived
    public const int normalUnitsLayers = wheatMask | soldierMask;
    public const int normalUnitsAndCowLayers = normalUnitsLayers | cowMask;
    /// <summary>
    /// Holds the same bits as normalUnitsAndCowLayers, because both OR the same three masks.
    /// </summary>
    public const int bridgeBlockingLayers = normalUnitsLayers | cowMask;
    public const int unitMovementBlockingLayers = movementBlockLayer | allObsticleMask;
    public const int builderBlockBlockingLayers = bunnyLayerMask | wheatMask | soldierMask;
    /// <summary>
    /// Sets thirteen bits; the background layer is absent here and forms miniMapSnapshot on its
    /// own.
    /// </summary>
    public const int miniMapMask = defaultLayerMask | waterLayerMask | staticBackgroundLayerMask | flagMask | groundLayerMask | wheatMask | bunnyLayerMask | soldierMask | farmerMask | rabbitNoColliderMask | BridgeMask | cowMask | miniMapGUIMask;
    public const int miniMapSnapshot = backgroundMask;
    /// <summary>
    /// Holds the same bits as unitMovementBlockingLayers; defaultUnitBlockLayer below adds the
    /// variable blocker bit to this pair.
    /// </summary>
    public const int exclusiveUnitBlockLayer = movementBlockLayer | allObsticleMask;
    public const int faceEaterAttackable = soldierMask;

    public const int defaultUnitBlockLayer = variableBlockerMask | movementBlockLayer | allObsticleMask;
    /// <summary>
    /// Covers both bunny layers, the one at index 8 and the no-collider one at index 23.
    /// </summary>
    public const int attackableByUnitsLayers = rabbitNoColliderMask | bunnyLayerMask;
}
