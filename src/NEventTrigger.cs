/*
 * Base for one-shot triggers. Every frame Update asks the subclass's Triggerd. On the first true
 * result it fires onTriggerd, asks the line chooser for a random bubble, and destroys this
 * component so nothing fires again.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class NEventTrigger : MonoBehaviour {
    [Header("This is optional")]
    public UnityEvent onTriggerd;
    [Header("If no lines meet the requirement non are triggered")]
    public LineChooser lineChooser;
    [Header("Time for camera to see the bubble")]
    float timeForCameraToBeInRangeBeforeTriggering = 5;

	// Use this for initialization
	void Start () {
        float randStart = Random.value;
    }

    public abstract bool Triggerd();
        

	// Update is called once per frame
	void Update () {
        if (Triggerd()) {
            onTriggerd.Invoke();
            lineChooser.TriggerRandom(transform);
            Destroy(this);
        }
        
	}

    public virtual void OnDrawGizmosSelected() {
        lineChooser.OnDrawGizmosSelected(transform);
    }

    public virtual void OnDrawGizmos() {
        if (lineChooser != null) {
            for (int x = 0; x < lineChooser.lines.Count; x++) {
                // In the editor, a display time below 0.01 is reset to the default of 6 seconds.
                if (lineChooser.lines[x].appearFor < .01f) {
                    lineChooser.lines[x].appearFor = 6;
                }
            }
        }
        
    }
}
