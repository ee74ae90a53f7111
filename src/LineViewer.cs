/*
 * Draws a ballistic arc from the mouse position to a target point, sampled at segments points over
 * transitionSeconds under Physics2D gravity, and scrolls a highlight along the line's material.
 */
using UnityEngine;

public class LineViewer : MonoBehaviour {

    public float transitionSeconds = 2f;
    public Vector3 pos2;
    [Range(3, 100)]
    public int segments;

    [HideInInspector]
    public LineRenderer lineRend;
    [HideInInspector]
    public float heighlightPoint;
    [HideInInspector]
    public Material lineMat;

    public float heighlightMaxPos = 20f;

    public float heighlightSpeed = 3f;

    private void Start() {
        this.lineRend = this.GetComponentInChildren<LineRenderer>();
        this.lineMat = this.lineRend.material;
    }

    void LateUpdate() {

        this.heighlightPoint += this.heighlightSpeed * Time.deltaTime;

        // The highlight advances heighlightSpeed per second and jumps back to -1 once past
        // heighlightMaxPos.
        lineMat.SetFloat("heighlightAlong", this.heighlightPoint + this.lineMat.mainTextureOffset.x);

        if (this.heighlightMaxPos < this.heighlightPoint) {
            this.heighlightPoint = -1f;
        }


        Vector2 mouse = UnitControl.mousePos;
        
        Vector3 pos1 = new Vector3(mouse.x, mouse.y, 0f);
        Vector3 pos2 = BGPlayerVisualizer.InLocalBGSpace(new Vector3(pos1.x, 7f, pos1.z));
        this.pos2 = pos2;
        this.transform.position = pos1;
        this.transform.SetXY(mouse);

        Vector3 startPos = this.transform.position;

        Vector3 p3 = pos2;

        // The launch velocity is displacement over time plus half the flight time times gravity,
        // pointing up, so a body falling under gravity reaches p3 after transitionSeconds.
        Vector3 dirVector = (p3 - startPos)  / this.transitionSeconds;

        dirVector += new Vector3(0f, -this.transitionSeconds * Physics2D.gravity.y / 2);

        Vector3[] verts = new Vector3[this.segments];
        // Each step covers transitionSeconds/segments; the vertex is stored before moving, so the
        // last vertex lies one step short of p3.
        for (int i = 0; i < verts.Length; i++) {
            float addedTime = this.transitionSeconds / this.segments;
            verts[i] = pos1;
            pos1 += dirVector * addedTime;
            dirVector += (Vector3)Physics2D.gravity * addedTime;
        }
        this.lineRend.positionCount = this.segments;
        this.lineRend.SetPositions(verts);


    }
    
}
