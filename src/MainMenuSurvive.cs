using UnityEngine;

public class MainMenuSurvive : MonoBehaviour
{
	/// <summary>
	/// The menu types.
	/// </summary>
	public enum MenuType 
	{
		Defensive   = 0,
		Heroes 		= 1
	}
	
	/// <summary>
	/// The type of the menu.
	/// </summary>
	public MenuType menuType;
	private GameObject DefensiveMenu;
	private GameObject HeroesMenu;
	private GameObject RealSubMenu;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		DefensiveMenu   = GameObject.Find ("Defensive Menu");
		// Lookups are by exact scene object name, so a renamed object leaves the field null and
		// OnMouseDown throws.
		HeroesMenu 	    = GameObject.Find ("Heores Menu");
	}
	
	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	public void OnMouseDown ()
	{
		// Shows the chosen submenu and hides the other one.
		if (menuType == MenuType.Defensive)
		{
			RealSubMenu = DefensiveMenu;
			HeroesMenu	.SetActive (false);
		}
		else if (menuType == MenuType.Heroes)
		{
			RealSubMenu = HeroesMenu;
			DefensiveMenu.SetActive (false);
		}		
		RealSubMenu.SetActive (true);
	}
}
