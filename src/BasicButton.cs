/*
 * Implements the GUIButton interface with empty input hooks for subclasses to override, caching
 * its Collider2D in Awake and returning it from collider().
 */
using UnityEngine;

public abstract class BasicButton : MonoBehaviour, GUIButton {

	[HideInInspector]
	public Collider2D collider2D;
	[HideInInspector]
	public Vector2 clickOffset;

	public virtual void Awake()
	{
		collider2D = GetComponent<Collider2D>();
	}

	public virtual void Clicked() {
	}

	public virtual void Released()
	{
		// A release first runs the button's action and then restores its idle look.
		OnRelease();
		UnSelected();
	}

	public virtual void MouseOver(bool mousingOver) {
	}

	public virtual void UnSelected() {
	}

	public virtual void OnRelease()
	{

	}
	public virtual Collider2D collider()
	{
		return collider2D;
	}
	public virtual bool CustomZControl()
	{
		return false;
	}

}
