/*
 * Pressing Space turns off the enableCameraEffects guard and places a ripple prefab at this object
 * plus offset, replacing the previous one. RippleAtPosition does nothing while enableCameraEffects
 * is true, and Start sets it to true, so no ripple spawns until Space has been pressed.
 */
using UnityEngine;

public class FlashSwitch : MonoBehaviour
{
    public GameObject rippleTarget;
    public GameObject rippleTargetPrefab;
    bool enableCameraEffects = true;

    public Vector3 offset = new Vector3(0, 0, 10);

    // Use this for initialization
    void Start()
    {
        enableCameraEffects = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            enableCameraEffects = false;
            RippleAtPosition(transform);
        }
    }

    public void RippleAtPosition(Transform target)
    {
        if (enableCameraEffects)
        {
            return;
        }

        if (rippleTarget)
        {
            Destroy(rippleTarget.gameObject);
        }

        rippleTarget = Instantiate(rippleTargetPrefab);
        rippleTarget.transform.position = target.transform.position + offset;
    }
}
