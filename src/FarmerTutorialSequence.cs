/*
 * Pauses the game for the farmer-buying tutorial step and points the player at the hire button.
 * Freeze stops time and shows this object. HighlightButton, which needs farmerHigherButton to be
 * set first, places the arrow over the button and listens for a purchase, and FarmerBought moves
 * the highlight to the new farmer. Once the subtitles end, Update calls UnFreeze, which restores
 * time, stops listening and destroys this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class FarmerTutorialSequence : MonoBehaviour {

	public	static	FarmerTutorialSequence	instance;

	[SerializeField]
	public	UnityEvent onFreeze;

	[HideInInspector]	public	SpriteRenderer		spriteRend;
	[HideInInspector]	public	FarmerHigher		farmerHigherButton;



//###### Inspector ######

	[SerializeField]	public	SpriteRenderer	arrow;

//###### Monobehaviour ######

	void Awake () {

		spriteRend	=	GetComponent<SpriteRenderer>();
		instance	=	this;

		// The object stays hidden and idle until Freeze is called.
		enabled	=	false;
		gameObject.SetActive(false);
	}

	public void Update() {
		if(farmerHigherButton != null && Game.Audio.StoryTeller.subtitles == null ) {
			UnFreeze();
		}
	}

//###### Public ######

	public void Freeze() {

		Time.timeScale	=	0;

		spriteRend.enabled	=	true;
		gameObject			.SetActive(true);
		enabled				=	true;

		onFreeze.Invoke();
	}

	public	void HighlightButton() {
		arrow.enabled	=	true;

		Vector3 arrowPos	=	arrow.transform.position;
		arrowPos.x			=	farmerHigherButton.transform.position.x;
		arrow.transform.position	=	arrowPos;

		arrow.gameObject.SetActive(true);
		farmerHigherButton.onfarmerBought.AddListener(FarmerBought);

		HighLightScript.instance.HighlightObject(farmerHigherButton.gameObject);
	}

	public	void FarmerBought(GameObject farmer) {
		Destroy(arrow);
		HighLightScript.instance.HighlightObject(farmer);
	}

	public void UnFreeze() {

		Time.timeScale = 1;	

		farmerHigherButton.onfarmerBought.RemoveListener(FarmerBought);
		HighLightScript.instance.UnHighlight();
		gameObject.SetActive(false);

		if(this != null) {
			Destroy(this);
		}	
	}

}
