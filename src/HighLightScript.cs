/*
 * Singleton overlay sprite that pulls chosen objects to one unit lower z than itself.
 * HighlightObject shows the sprite and records each object along with its original position. While
 * objects are recorded, Update keeps each of them at the overlay's z minus one. UnHighlight puts
 * every object back at its recorded z, forgets them all and hides the overlay.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighLightScript : MonoBehaviour {

	//	The static insantiation of HighLightScript
	public static HighLightScript	instance;

	private List<HighlightableObject>	highlightableObjects;

	private SpriteRenderer	spriteRend;

	private	struct HighlightableObject	{
		public GameObject	highlightedObject;
		/// <summary>
		/// Captured at construction, before any z change, so that UnHighlight can restore the
		/// original depth.
		/// </summary>
		public Vector3		createdPosition;

		public HighlightableObject(GameObject highlightedObject) {
			this.highlightedObject	=	highlightedObject;
			this.createdPosition	=	highlightedObject.transform.position;
		}
	}

	private	void	Awake() {
		highlightableObjects	=	new	List<HighlightableObject>();
		spriteRend				=	GetComponent<SpriteRenderer>();
		spriteRend.enabled		=	false;

		instance = this;
	}

	private	void	Update() {
		foreach(HighlightableObject obj in highlightableObjects) {
			// Reapplied every frame, so the objects keep the one-unit offset even when they or the
			// overlay move.
			SetZ(obj.highlightedObject, transform.position.z-1);
		}
	}

	public	void HighlightObject(GameObject objectToHighlight) {
		gameObject.SetActive(true);
		spriteRend.enabled = true;

		highlightableObjects.Add(new HighlightableObject(objectToHighlight));

		SetZ(objectToHighlight, transform.position.z - 1);
	}

	public void UnHighlight() {

		//	Replace the Z position
		foreach(HighlightableObject obj in highlightableObjects) {
			SetZ(obj.highlightedObject , obj.createdPosition.z);
		}

		highlightableObjects.Clear();

		spriteRend.enabled	=	false;
		gameObject.SetActive(false);
	}

	private void SetZ(GameObject ofObject, float z) {
		Vector3 position = ofObject.transform.position;
		position.z = z;

		//	Highlight the highlightedObject
		ofObject.transform.position = position;
	}

	private void OnDrawGizmos() {

		Debug.Log("BASH-BOT HERE, the \"HighlightWindow\" is still here on this scene >..> that's old and shouldn't be here, gonna delete it for now ;)");

		// Destroy if it is not ther UI scene
		if( gameObject.scene.name	!=	LevelLoader.LevelStringName(LevelLoader.LevelName.UI)) {
			// Outside the UI scene the whole hierarchy is removed through
			// Extentions.DestroySuperParent.
			Extentions.DestroySuperParent(transform);
			return;
		}

	}
}
