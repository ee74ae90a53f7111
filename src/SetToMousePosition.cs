using UnityEngine;
/// <summary>
/// Used place cursor vfx on mouse position.
/// </summary>
public partial class SetToMousePosition : MonoBehaviour
{
    private void LateUpdate()
    {
        transform.SetXY(UnitControl.mousePos + offset);
    }
}
