/// <summary>
/// The coin popup under its global name; the behaviour is Game.UI.PopupSprite.
/// </summary>
public class PopupSprite : Game.UI.PopupSprite
{
}
