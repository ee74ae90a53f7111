using UnityEngine;

/// <summary>
/// The sphere that deflects arrows around the ball.
/// </summary>
[RequireComponent(typeof(CircleCollider2D))]
public class ArrowShieldSphere : MonoBehaviour
{

    /// <summary>
    /// Special transparency shader.
    /// </summary>
    private Material mat;

	/// <summary>
	/// The collider for the arrow shield.
	/// </summary>
	private CircleCollider2D circleColl;

	/// <summary>
	/// The max size that the sphere can have.
	/// </summary>
	private float maxSize = 10;

	/// <summary>
	/// The minimal size.
	/// </summary>
	public float minSize = 3;

    /// <summary>
    /// Init the references.
    /// </summary>
    public void Awake()
	{
		// The starting x scale is taken as the maximum radius, and the object is then scaled to
		// twice that as its diameter.
		circleColl = GetComponent<CircleCollider2D>();
		maxSize = transform.localScale.x;
		transform.localScale = new Vector3(maxSize * 2, maxSize * 2, 1);
		mat = GetComponent<Renderer>().material;
		// The shader value is derived from the maximum size: for maxSize 10 it gets 1/320.
		mat.SetFloat("_NumberOfPixels", 1 / maxSize / 2 / 16);
	}

    /// <summary>
    /// Deflect arrows.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.CompareTag("Arrow"))
		{
			Rigidbody2D rb2D = coll.attachedRigidbody;
            Vector2 vel = rb2D.velocity;
            Vector2 norm = coll.transform.position - transform.position;

            // Reflects only arrows that are moving toward the centre, so an arrow already leaving
            // is not flipped back inward.
            if (Vector2.Dot(vel, norm) < 0)
            {
                norm.Normalize();
                rb2D.velocity = Vector2.Reflect(vel, norm);
            }
		}
	}

    /// <summary>
    /// Set the radius. Shader will adapt transparency accordingly.
    /// </summary>
    /// <param name="area">Area.</param>
    public void SetRadius(float area)
	{
		float newSize = Mathf.Sqrt(area / Mathf.PI);
        mat.SetFloat("_Along", newSize / maxSize);
        circleColl.radius = newSize / maxSize;
	}
}
