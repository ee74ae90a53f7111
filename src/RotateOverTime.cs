/*
 * Spins the object about z at rotationsPerSecond full turns; the default 2 adds 720 degrees each
 * second.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.STATICS;
using UnityEngine.Events;
using Game;

public class RotateOverTime : MonoBehaviour
{
    public float rotationsPerSecond = 2f;

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles += new Vector3(0f,0f,rotationsPerSecond * 360f * Time.deltaTime);
    }
}
