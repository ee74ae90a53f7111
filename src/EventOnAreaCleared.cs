/*
 * Waits until no bunny-layer collider overlaps a span, then invokes onAreaCleared and destroys its
 * own GameObject. The span takes its x from area and a fixed y of -20 to 20. A coroutine started
 * in Start polls every checkEvery seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class EventOnAreaCleared : MonoBehaviour {

	public Bound1D area;
	Vector2 min, max;

    public float checkEvery = 0.25f;

    public UnityEvent onAreaCleared;

	// Use this for initialization
	void Awake () {
		min = new Vector2(area.min, -20);
		max = new Vector2(area.max, 20);
	}

    void Start() {
        StartCoroutine(AreaCheck());
    }
	
	// Update is called once per frame
	void Update () {
	}

    IEnumerator AreaCheck() {
        // If the area is already clear, the event fires during Start's frame with no wait.
        while(Physics2D.OverlapArea(min, max, LayerMasks.bunnyLayerMask)) {
            yield return new WaitForSeconds(checkEvery);
        }

        onAreaCleared.Invoke();

        Destroy(gameObject);
    }

    void OnDrawGizmosSelected() {
        Gizmos.color = Color.cyan;

        // Marks both x ends at the object's height, then draws the area at that height.
        Vector3 pos = transform.position;
        pos.x = area.min;

        Gizmos.DrawWireSphere(pos, 0.5f);

        pos.x = area.max;

        Gizmos.DrawWireSphere(pos, 0.5f);

        area.GizmosDraw(pos.y);
    }
}
