/*
 * Sways the object about Z by a curve scaled to maxAngle, advancing curve time at 1/period per
 * second from a random start so trees fall out of step. Each TreeChild records its position
 * relative to toFollow at Start. Every frame it is then pulled a deltaTime fraction of the
 * remaining XY gap toward that point, so it trails the sway.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeAnimation : MonoBehaviour
{
    public AnimationCurve animCurve;
    public float maxAngle=3;
    public float period=3;

    float time;

    public List<TreeChild> treeChildren;

    [System.Serializable]
    public class TreeChild
    {
        public Transform child;

        public Vector3 localPos;
        public Vector3 localRot;
       
        public Transform toFollow;

        public void Start()
        {
            localPos=toFollow.InverseTransformPoint(child.transform.position);
        }

        public void Update()
        {
            // Only X and Y close in, and more slowly as the gap shrinks; a gap of 0.5 at 60 fps
            // closes by about 0.008 this frame.
            child.position+=(Vector3)(((Vector2)toFollow.TransformPoint(localPos)-(Vector2)child.position)*Time.deltaTime);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // A random offset in 0..500 along the curve desynchronises trees that share the same
        // settings.
        time = Random.Range(0f, 500f);
        foreach(TreeChild child in treeChildren)
            child.Start();
    }

    // Update is called once per frame
    void Update()
    {
        time+=Time.deltaTime/period;
        transform.eulerAngles=new Vector3(0, 0, animCurve.Evaluate(time)*maxAngle);
        foreach(TreeChild child in treeChildren)
            child.Update();
    }
}
