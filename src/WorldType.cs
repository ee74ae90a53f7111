/// <summary>
/// Lists six world kinds, from HumanWorld at 0 to ShamanTempleWorld at 5.
/// </summary>
public enum WorldType
{
    HumanWorld,
    CaveWorld,
    MountainWorld,
    SnowWorld,
    ShamanJungleWorld,
    ShamanTempleWorld
}
