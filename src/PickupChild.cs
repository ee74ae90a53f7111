/// <summary>
/// Declares OnConnect and OnDisconnect callbacks for an attachable child object.
/// </summary>
public interface PickupChild
{
	void OnConnect();
	void OnDisconnect();
}
