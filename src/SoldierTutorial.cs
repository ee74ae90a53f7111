/*
 * Runs the soldier-upgrade tutorial once when the static enableTutorial flag is set, and otherwise
 * removes itself at Start. Update waits for at least one soldier, more than 45 gold and an idle
 * soldier whose flag is on screen. It then highlights that flag, moves the arrows to its upgrader
 * and pauses time. Time resumes once the soldier is upgraded, the subtitles end, or the soldier
 * leaves the screen.
 */
using UnityEngine;
using UnityEngine.Events;
using Game.AI;
using Game.AI.Upgrades;
using Game.Audio;

public class SoldierTutorial : MonoBehaviour {

	public	static	bool	enableTutorial	=	false;
	public		UnityEvent	tutorialStart;

	public	GameObject			arrows;
	public	SoldierAI			tutorialSoldier;
	public	SoldierUpgrader		soldierUpgrader;

	private	void	Start() {
		if(enableTutorial == false) {
			Destroy ( gameObject );
			return;
		}

		arrows.SetActive( false );
		SoldierAI.CheckForNulls();
	}

	private	void	Update() {

		// If we don't have a tutorial soldier quite yet
		if(!tutorialSoldier) {

			if(SoldierAI.instances.Count >= 1 && PlayerScript.currentGold > 45) {

				// Half the view width minus a 2.5 margin; for example, orthographicSize 5 at
				// aspect 1.6 gives 5.5.
				float screenSpaceOfCamera	=	Camera.main.orthographicSize * Camera.main.aspect - 2.5f;
				foreach(SoldierAI soldier in SoldierAI.instances) {

					// If we found an iddle soldier
					if(soldier.soldierHunt != null) {
						Vector3	cameraDelta			=	soldier.flagManager.flag.transform.position - Camera.main.transform.position;
						if(Mathf.Abs(cameraDelta.x) < screenSpaceOfCamera) {

							GameObject soldierCircle	=	soldier.flagManager.flag	.gameObject;

							tutorialSoldier				=	soldier;

							// The flag is cleared so that any later Start of this component
							// destroys itself instead of running again.
							enableTutorial				=	false;
							this.arrows.SetActive		(true);
							HighLightScript.instance    .HighlightObject(soldierCircle);
							this.arrows.transform.position = soldierCircle.GetComponentInChildren<SoldierUIUpgrader>().transform.position;

							Freeze();

							// Now we don't need this bro
							enableTutorial				=	false;
							break;
						}
					}
				}
			}

		} else {
			float screenSpaceOfCamera	=	Camera.main.orthographicSize * Camera.main.aspect - 2.5f;
			if(tutorialSoldier.soldierUpgrader.level >= 1 || StoryTeller.subtitles == null || Mathf.Abs(tutorialSoldier.transform.position.x - Camera.main.transform.position.x) > screenSpaceOfCamera) {
				UnFreeze();
			}
		}
	}

	public	void	Freeze() {

		Time.timeScale	=	(0);

		gameObject	.SetActive(true);
		enabled		=	true;

		tutorialStart.Invoke();
	}

	public	void	UnFreeze() {
		Time.timeScale = 1;	
		HighLightScript.instance.UnHighlight();
		Destroy ( arrows );
		// Destroy is deferred until after the current frame's update, so the lines below still run
		// and this != null still holds here.
		Destroy ( this );

		HighLightScript.instance.UnHighlight();
		StoryTeller.Intrupt();

		if(this != null) {
			Destroy ( gameObject );
		}	
	}


	// Tells the user to delete me >..>
	private void OnDrawGizmos() {

		Debug.Log("BASH-BOT HERE, the \"SoldierTutorial\" is still here on this scene >..> that's old and shouldn't be here, gonna delete it for now ;)");

		// Destroy if it is not ther UI scene
		if( gameObject.scene.name	!=	LevelLoader.LevelStringName(LevelLoader.LevelName.UI)) { 
			Extentions.DestroySuperParent(transform);
			return;
		}

	}
}
