/// <summary>
/// Holds shared tag string constants so callers need not repeat the literals.
/// </summary>
public static class GameTags
{
    public const string VariableGateTag = "v";
    public const string Bunny = "Rabbit";
    public const string IgnoreLight = "IL";
}
