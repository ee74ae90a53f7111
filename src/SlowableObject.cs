/// <summary>
/// Declares one callback, InBubbleStay, for objects a bubble can slow.
/// </summary>
public interface SlowableObject
{
    void InBubbleStay();
}
