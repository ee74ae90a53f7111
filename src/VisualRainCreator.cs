/*
 * On Start, gives the mesh its own material tinted with col, enables the renderer, and stretches
 * it to 5000 by 5000 at the origin with z 0.05. When selected, it draws an arrow gizmo along its
 * down direction.
 */
using UnityEngine;

public class VisualRainCreator : MonoBehaviour
{
	private MeshRenderer meshRend;
	private MeshFilter meshFilter;
	private Material mat;

	public Color col = new Color(0 , 148.92f , 255);

	// Use this for initialization
	void Start ()
	{
		meshRend = GetComponent<MeshRenderer>();
		meshFilter = GetComponent<MeshFilter>();

		mat = meshRend.material;
		mat.color = col;

		meshRend.enabled = true;

		transform.localScale = new Vector3(5000 , 5000); ;

		transform.position = Vector2.zero;
		transform.SetZ(.05f);
	}

	void OnDrawGizmosSelected()
	{
		GameMath.DrawArrowGizmos(transform.position , transform.position - transform.up * 3);
	}
}
