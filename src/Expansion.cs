/*
 * Keeps its extra level objects hidden until Resize. Resize builds a level part from the camera
 * level bound including newEdge's x, shows the objects and loads the part.
 */
using UnityEngine;

public class Expansion : MonoBehaviour {


	public GameObject expansionObjects;

	public GameObject newEdge;

	private bool resized;

	private void Awake() {
		expansionObjects.SetActive(false);
		}

	public void Resize() {
		
		resized = true;
		LevelResizer.LevelPart part = new LevelResizer.LevelPart() {
			levelSize = CameraScript.levelBound.Include(newEdge.transform.position.x)
			};

		expansionObjects.gameObject.SetActive(true);

		part.LoadPart();

		}
	
	void OnDrawGizmos() {
		if (newEdge) {
			Gizmos.DrawCube(new Vector3(newEdge.transform.position.x, -1.4223762f), new Vector3(0.5f, 50));
			}
		}
	}
