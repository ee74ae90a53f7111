/*
 * Sets z from y: y -1000..1000 (plus offset) maps linearly onto z -1.5..1.5. This runs every
 * frame, in the editor as well. Static objects instead compute it once in Start and then disable
 * themselves.
 */
using UnityEngine;

[ExecuteInEditMode]
public class yBasedZ : MonoBehaviour
{
	public const float minZ = -1.5f;
	public const float maxZ = 1.5f;
    public const float minY = -1000;
    public const float maxY = 1000f;
    public const float range = 2000f;

    public float offset = 0;

  
    
	void Start()
	{
		if (gameObject.isStatic)
		{
			// y 0 gives (0+1000)/2000 = 0.5, so z is 0. Lerp clamps y values beyond the range.
			transform.SetZ(Mathf.Lerp(minZ, maxZ, (transform.position.y - minY + offset) / range));
			this.enabled = false;
		}
	}

    // Update is called once per frame
    void Update()
    {
		transform.SetZ(Mathf.Lerp(minZ, maxZ, (transform.position.y - minY + offset) / range));
    }
}
