/*
 * At Awake, scatters randomly chosen grass sprites across the object's horizontal span. Each one
 * is dropped onto the ground layer with a downward raycast and parented to this object. Seeding
 * Random with seed means the same seed and scale reproduce the same layout.
 */
using UnityEngine;

public class GrassCreator : MonoBehaviour 
{
	public int seed;

	[HideInInspector]
	public Sprite[] grassObjects;

	public LayerMask ground;
	public int grassesPerUnit = 4;
	public float yOffset = 0.0625f;

	void Awake () 
	{
		if (grassObjects == null || grassObjects.Length == 0)
		{
			print("Loaded");
			grassObjects = Resources.LoadAll<Sprite>("Sprites/NewAssets/Grass");
		}
		Random.InitState(seed);

		float width = transform.localScale.x;

		// The count is 2 × width × grassesPerUnit. For example, width 3 with 4 per unit places 24
		// blades over x ± 3.
		for (int i = 0; i < width * 2 * grassesPerUnit; i++)
		{
			Vector3 pos = transform.position;
			pos.x += Random.Range(-width , width );

			RaycastHit2D hit = Physics2D.Raycast(pos , Vector2.down, Mathf.Infinity , ground);

			int randomObj = Random.Range(0 , grassObjects.Length);
			Sprite sprite = grassObjects[randomObj];


			SpriteRenderer spriteRend = new GameObject("G").AddComponent<SpriteRenderer>();
			spriteRend.sprite = sprite;

			// Raises the sprite by half its height so its base sits on the ray hit, then raises it
			// by yOffset.
			pos.y = hit.point.y + spriteRend.bounds.extents.y + yOffset;
			spriteRend.transform.position = pos;
			spriteRend.transform.SetParent(transform);

		}
	}

	void OnDrawGizmos()
	{
		Vector3 right = Vector3.right * transform.localScale.x;

		Gizmos.DrawLine(transform.position - right , transform.position + right);
	}

}
