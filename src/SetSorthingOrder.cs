/*
 * On Awake, assigns the named sorting layer to this object's renderer, in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetSorthingOrder : MonoBehaviour {
    public string sortingOrderName;

    void Awake()
    {
        GetComponent<Renderer>().sortingLayerName = sortingOrderName;
    }
}
