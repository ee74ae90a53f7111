/*
 * Shrinks an object away before removal. ShrinkOnDeath reacts to OnPreDestroy by reparenting its
 * object under a new shrink prefab. That prefab scales down along animCurve over 0.9 seconds, then
 * destroys itself and everything under it.
 */
using UnityEngine;

public class ShrinkOnDeath : MonoBehaviour {
    void OnPreDestroy() {
        ShrinkAndDestroy.ShrinkObj(this.gameObject);
        Object.Destroy(this);
    }
}
public class ShrinkAndDestroy : MonoBehaviour {
    private const float timeForDeath = 0.9f;
    private Vector3 startPos;
    private Vector3 startLocalScale;

    public AnimationCurve animCurve;

    private float startTime;

    public static void ShrinkObj(GameObject go) {
        GameObject newGo = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetShrinkAndDestroyPrefab();
        newGo.transform.position = go.transform.position;
        // SetParent keeps the child's world position by default, so the child shrinks with the
        // parent placed at its position.
        go.transform.SetParent(newGo.transform);
    }
    
	public void Start () {
        this.startPos = this.transform.position;
        this.startLocalScale = this.transform.localScale;
        this.startTime = Time.time;
    }

    private void Update() {
        float timeAlong = (Time.time - startTime) / timeForDeath;
        Vector3 newScale = this.startLocalScale * this.animCurve.Evaluate(timeAlong);
        this.transform.localScale = newScale;

        if (timeAlong > 1f) {
            Object.Destroy(this.gameObject);
        }
    }
}
