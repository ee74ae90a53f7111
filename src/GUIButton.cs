/*
 * Declares click, release, hover, deselect, collider and z-control hooks for buttons.
 */
using UnityEngine;

public interface GUIButton
{
    void Clicked();
    void Released();
    void MouseOver(bool mousingOver);
    void UnSelected();
    Collider2D collider();
    bool CustomZControl();
}
