/*
 * Pans an orthographic intro camera toward the castle. cameraTarget keeps the camera's y and z.
 * With includeWizard off, the target centres on the castle; with it on, the target shifts left by
 * half the screen width, so the castle sits rightSideScreenWithWizard units left of the right
 * edge. Awake snaps the camera to the target and places the wizard distanceFromLeftOfScreen units
 * in from the left edge of that with-wizard view. FixedUpdate then moves toward the target at
 * speed units per second.
 */
using UnityEngine;

public class IntroCameraScript : MonoBehaviour {

	[SerializeField]	public	Transform wizardTransform;
	[SerializeField]	public	Transform castleTransform;
	[SerializeField]	public	Transform groundExplenation;

	[SerializeField]	public	bool	includeWizard;
	[SerializeField]	public	float	textExplainerNormalizedDistanceFromWizard;

	[SerializeField]	public	float	speed						=	1;
	[SerializeField]	public	float	wizardToLeftScreen			=	1.5f;
	[SerializeField]	public	float	rightSideScreenWithWizard	=	0.35f;
	[SerializeField]	public	float	distanceFromLeftOfScreen	=	8;
	
	public	float		screenWidth {
		get {
			// Half the visible width; for example, orthographicSize 5 at aspect 1.6 gives 8.
			return	Camera.main.orthographicSize * Camera.main.aspect;
		}
	}

	public	Vector3		cameraTarget {
		get {
			Vector3 target	=	transform.position;
			
			if(includeWizard) {
				target.x	=	castleTransform.position.x + rightSideScreenWithWizard - screenWidth;
			} else {
				target.x	=	castleTransform.position.x;
			}

			return	target;
		}
	}

	private	void	Awake() {
		transform.position	=	cameraTarget;

		Vector3	wizardPos	=	wizardTransform.position;
		wizardPos.x			=	castleTransform.position.x + rightSideScreenWithWizard - screenWidth*2 + distanceFromLeftOfScreen;
		wizardTransform.position = wizardPos;
	}

	void    FixedUpdate () {
		transform.position = Vector3.MoveTowards(transform.position, cameraTarget, speed * Time.deltaTime);
	}

	public	void	IncludeWizard(bool include) {
		includeWizard = include;
	}

	void	OnDrawGizmos() {
		Gizmos.color = Color.red;
		Vector3 linePos;
		linePos		=	castleTransform.position;
		linePos.x	+=	rightSideScreenWithWizard;
		Gizmos.DrawLine(linePos + Vector3.up*50, linePos + Vector3.down*50);
	}
}
