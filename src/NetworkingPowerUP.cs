/// <summary>
/// Exposes cooldown, purchase attempt, availability, description and side for a power-up.
/// </summary>
public interface NetworkingPowerUp
{
    float NormalizedCD();
    bool TryPurchase();
    bool Purchasable();
    string Description();
    bool OnEnemySide();
}
