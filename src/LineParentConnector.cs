/*
 * Draws a wavy wire from this object to a point fixed in its parent's space, redrawing it on a
 * coroutine every 0.01 to 0.03 seconds. Start fetches the wire's LineRenderer and removes the
 * component when there is no parent. Enabling and disabling the component show and hide the wire.
 * OnPreDestroy hands the wire to its LineDestroyAnimation so it animates away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineParentConnector : MonoBehaviour {
    public const float zPos = 0.24f;
    public const float timeBetweenUpdates = 0.02f;
    public const float randomTimeBetweenUpdates = 0.01f;
    public const float segmentLength = 0.05f;
    public Vector2 parentalLocalConnectionPoint = new Vector2(0f, 1.3f);
    public const float maxRandomPos = 0.4f;
    public const float wavePeriod = 0.8f;
    private float startingTime;
    private LineRenderer lineRend;
    public AnimationCurve destroyCurve;
    public float destroyAnimLength = 0.3f;


    public Vector2 worldConnectionPoint {
        get {
            return this.transform.parent.TransformPoint(this.parentalLocalConnectionPoint);
        }
    }

    void Start() {
        if (this.transform.parent == null) {
            Destroy(this);
            return;
        }
        this.lineRend = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetElectricWire().GetComponent<LineRenderer>();
        // A random phase in the past, so separate wires do not wave in step.
        this.startingTime = UnityEngine.Random.Range(-5f, 0f);
    }
    

    void OnEnable() {
        StartCoroutine(ElectricLoop());
        if (this.lineRend) {
            this.lineRend.gameObject.SetActive(true);
        }
    }

    void OnDisable() {
        if (this.lineRend) {
            this.lineRend.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Disabling this component runs OnDisable, which hides the wire, so the wire is reactivated
    /// afterwards to let its destroy animation be seen.
    /// </summary>
    void OnPreDestroy() {
        if (this.lineRend) {
            this.lineRend.GetComponent<LineDestroyAnimation>().enabled = true;

            this.enabled = false;
            Destroy(this);
            this.lineRend.gameObject.SetActive(true);
        }
    }
    
    IEnumerator ElectricLoop() {
        yield return new WaitForEndOfFrame();

        while(true) {
            this.UpdateLine();
            yield return new WaitForSeconds(timeBetweenUpdates + Random.Range(-randomTimeBetweenUpdates, randomTimeBetweenUpdates));
        }
    }

    private void UpdateLine() {
        List<Vector3> verts = new List<Vector3>();
        Vector2 p1 = this.transform.position;

        Vector2 curPos = p1;
        Vector2 endPoint = this.worldConnectionPoint;
        float distToEndPoint = Vector2.Distance(endPoint, curPos);

        // Roughly one segment per 0.05 units, capped at 100: a distance of 1.3 gives 27 segments
        // and 28 vertices.
        int segments = (int)Mathf.Min(100f, ((distToEndPoint / segmentLength) + 1));

        float timeAlong = Time.time - startingTime;

        for (int i = 0; i <= segments; i++) {
            float alongAnimCurve = i / (float)segments;
            // x eases with a quarter sine and y with one minus a quarter cosine, so the wire
            // leaves the start mostly sideways and reaches the end mostly vertically.
            p1.x = Mathf.Lerp(curPos.x, endPoint.x, Mathf.Sin(alongAnimCurve * Mathf.PI / 2f));
            p1.y = Mathf.Lerp(curPos.y, endPoint.y, 1f - Mathf.Cos(alongAnimCurve * Mathf.PI / 2f));
            verts.Add(p1);
        }
        // The first two and last two vertices are not waved, so the ends stay pinned; they also
        // keep z at 0, while waved vertices get zPos.
        for (int i = 2; i < verts.Count - 2; i++) {
            Vector3 pos = verts[i];
            float distFromParent = Vector2.Distance(pos, this.transform.position);
            // Moves the vertex perpendicular to its direction from the start, by up to 0.4 units
            // along a sine that travels with time and distance. The last factor fades the wave
            // over the final two units.
            pos += (Vector3)(GameMath.AClockWiseRotate((Vector2)pos - curPos, 90f).normalized
            * maxRandomPos * Mathf.Sin(timeAlong*2f + distFromParent/wavePeriod) 
            * Mathf.Min(1f, (distToEndPoint - distFromParent) / 2f));
            pos.z = zPos;
            verts[i] = pos;
        }
        this.lineRend.positionCount = verts.Count;
        this.lineRend.SetPositions(verts.ToArray());
    }

    void OnDrawGizmosSelected() {
        if (this.transform.parent == null) {
            return;
        }
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(this.worldConnectionPoint, 0.5f);
    }

}
