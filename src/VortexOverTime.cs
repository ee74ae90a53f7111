/*
 * Animates the sprite material's _VortexMag over vortexLength seconds, following vortexingOverTime
 * scaled by maxVortex.
 */
using UnityEngine;
public class VortexOverTime : MonoBehaviour
{
	public float vortexLength;
	public AnimationCurve vortexingOverTime;
	private SpriteRenderer spriteRend;
	private Material mat;
	public float maxVortex = 12f;
	private float timeAlong;
	  void Start()
	 {
		spriteRend = GetComponent<SpriteRenderer>();
		// Reading .material gives this renderer its own material, so other sprites are not
		// affected.
		mat = spriteRend.material;
	 }
	 void Update()
	 {
		// timeAlong reaches 1 after vortexLength seconds; after that the curve's value at later
		// times is used.
		timeAlong += Time.deltaTime / vortexLength;
		float vortexChange = vortexingOverTime.Evaluate(timeAlong) * maxVortex;
		mat.SetFloat("_VortexMag", vortexChange);
	 }
}
