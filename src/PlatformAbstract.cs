/*
 * Stores a platform's neighbours and left-edge x, then resizes before positioning. UpdatePosition
 * centres the object, e.g. left edge 4 with width 10 gives local x 9.
 */
using UnityEngine;

public class PlatformAbstract : MonoBehaviour 
{
    public PlatformAbstract leftNeighbour;
    public PlatformAbstract rightNeighbour;

    public float intendedXPos;
	public float width = 10;

	public virtual void UpdatePlatform(float xPos, PlatformAbstract leftNeighbour, PlatformAbstract rightNeighbour)
	{
        this.leftNeighbour = leftNeighbour;
        this.rightNeighbour = rightNeighbour;
		intendedXPos = xPos;
        UpdateSize();
        UpdatePosition();
	}

	public virtual void UpdatePosition()
	{
		float intendedXPos = this.intendedXPos + width * .5f;
		transform.SetLocalXY(new Vector2(intendedXPos, 0));
	}
    /// <summary>
    /// Empty hook; ElevatorPlatform overrides it.
    /// </summary>
    public virtual void UpdateSize()
    {
    }
}
