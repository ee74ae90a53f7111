/*
 * An empty MonoBehaviour; its Start and Update methods do nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkingMiddleMan : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
