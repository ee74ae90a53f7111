/*
 * Every instance registers in a shared list and is destroyed at once while the tutorial flag is
 * off. Once an instance's horizontal span fits inside the camera view and a FarmerHigher sits
 * under its parent, it turns the flag off and fires onVisible. It then hands that button to the
 * tutorial sequence, freezes the sequence, and destroys every registered instance, so this happens
 * only once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FarmerTutorial : MonoBehaviour {
    public static bool enableTutorial = false;
    public float visibilityExtents;
    public UnityEvent onVisible;

    public static List<FarmerTutorial> instances;
    void Awake() {
        // Created lazily; instances destroyed in Awake are still added, so the later loop skips
        // nulls.
        if (instances == null) {
            instances = new List<FarmerTutorial>();
        }
        instances.Add(this);

        if (!enableTutorial) {
            Destroy(gameObject);
        }
    }

    void Update () {
        float point1 = transform.position.x;
        float point2 = point1 + visibilityExtents;
        point1 -= visibilityExtents;

        if (InRange(point1, point2)) {
            var farmerHigher = transform.parent.GetComponentInChildren<FarmerHigher>();
            // Waits, still enabled, until a FarmerHigher exists.
            if (farmerHigher == null) {
                return;
            }
            enableTutorial = false;

            onVisible.Invoke();
            FarmerTutorialSequence.instance.farmerHigherButton = farmerHigher;
            FarmerTutorialSequence.instance.Freeze();
            foreach(var tut in instances) {
                if (tut != null) {
                    Destroy(tut.gameObject);
                }
            }
            instances.Clear();
        }
    }

    /// <summary>
    /// Strict checks on both ends. With the camera spanning -10 to 10, position 5 with extents 3 (2
    /// to 8) passes, and extents 6 (-1 to 11) fails.
    /// </summary>
    bool InRange (float point1, float point2) {
        var camPoint1 = Camera.main.ViewportToWorldPoint(Vector3.zero).x;
        var camPoint2 = Camera.main.ViewportToWorldPoint(Vector3.one).x;
        return camPoint1 < point1 && camPoint2 > point1 && camPoint1 < point2 && camPoint2 > point2;
    }

	private void OnDrawGizmosSelected() {
        Gizmos.DrawLine(transform.position - Vector3.right * visibilityExtents, transform.position + Vector3.right * visibilityExtents);
	}
}
