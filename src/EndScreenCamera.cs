/*
 * Publishes this object's Camera statically in Awake for other end-screen scripts.
 */
using UnityEngine;

public class EndScreenCamera : MonoBehaviour
{
    public static EndScreenCamera instance; 
    public static Camera camera;

    private void Awake()
    {
        instance = this;
        camera = GetComponent<Camera>();
    }
}
