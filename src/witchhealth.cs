using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// An eatable enemy whose health falls as it is eaten; it destroys itself once health goes below
/// zero. On destruction it either ends the game with a KilledAllBunnies reason, firing
/// onlyTrueCinematic when EndGame returns true, or shows the game-over screen. The cinematic flag
/// picks between the two.
/// </summary>
public class witchhealth : EatableObject
{
	//Awarning! this script are used in two differente situation, one the boss, other, the witch who sorts it
public bool cinematic;
	public UnityEvent onlyTrueCinematic;
	[HideInInspector]
	public float maxHealth = 10000f;
	public float health = 10000f;
	private float currentHealth;
	private witchcontroler witchController;
	private float avgHealthLoss;
    // Start is called before the first frame update
    void Start()
    {
		// The inspector's health becomes both the maximum and the starting value.
		maxHealth = health;
		currentHealth = health;
		witchController = GetComponent<witchcontroler>();
    }

	void OnDestroy()
    {
        if (cinematic)
        {
            if (PlayerScript.EndGame(PlayerScript.GameEndReason.KilledAllBunnies))
            {
                onlyTrueCinematic.Invoke();
            }
        }
        else 
		    PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.KilledAllBunnies);
    }

    public override float DamagedSineStart()
    {
        // This returns the damage taken so far, because health keeps its starting value while
        // currentHealth drops.
        return health - currentHealth;
    }
    public override Color color()
    {
        return new Color(183f / 255f, 224f / 255f, 230f / 255f);
    }
    
    public override float Eat(float amount)
    {
        // The object is destroyed only once health goes strictly below zero; reaching exactly 0
        // does not destroy it. The full amount is returned even when it exceeds the health that
        // was left.
        currentHealth -= amount;
        if (currentHealth < 0)
        {
            Destroy(gameObject);
        }
        return amount;
    }
    public override bool Eatable()
    {
        return true;
    }
    public override float NormalisedHealth()
    {
        // With 10000 maximum health, eating 2500 gives 0.75.
        return currentHealth / maxHealth;
    }
    
}
