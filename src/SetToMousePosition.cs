using UnityEngine;
/// <summary>
/// Used place cursor vfx on mouse position.
/// </summary>
public partial class SetToMousePosition : MonoBehaviour
{
    public Vector2 offset;
    private void LateUpdate()
    {
        transform.SetXY(UnitControl.mousePos + offset);
    }
}
