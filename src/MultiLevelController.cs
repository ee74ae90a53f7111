/*
 * Toggles play between two level hierarchies when Space is pressed in game, swapping which parent
 * object is active and the camera background colour, and playing a sound and a flash. Awake sets
 * the singleton and creates the static onSwitch event, which SwitchDome subscribes to. LateStart
 * applies the starting state after three end-of-frame waits. Each switch kills bunny colliders
 * inside a fixed area before it invokes onSwitch.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using Game.AI;
using Game.Audio;
public class MultiLevelController : MonoBehaviour
{
    public static MultiLevelController instance;
	public Color lvl1BGColor = Color.clear;
	public Color lvl2BGColor = Color.clear;
    public static UnityEvent onSwitch;
    public static Color currentBGColor;
    public bool lvl1Active = true;
    public GameObject level1Parent;
    public GameObject level2Parent;

	[HideInInspector] public AudioClip switchClip;
    public AlphaOverTime flash;
    
    private void Awake()
    {
        // Recreated on every Awake, replacing any earlier event together with its listeners.
        onSwitch = new UnityEvent();
		StartCoroutine(LateStart());
		instance = this;
		// Color.clear acts as unset: a colour left clear in the Inspector falls back to the main
		// camera's current background.
		if (lvl1BGColor == Color.clear) { lvl1BGColor = Camera.main.backgroundColor; }
		if (lvl2BGColor == Color.clear) {lvl2BGColor = Camera.main.backgroundColor;}
		switchClip = Resources.Load<AudioClip>("Audio/SFX/Switch/switch");
	}

	void Start()
    {
		// Runs only when no SwitchDome has set its instance; it fetches one through the prefab
		// paths helper and moves it to the level bound's centre x.
		if (!SwitchDome.instance) 
		{
			Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSwitchDome().transform.SetX(CameraScript.levelBound.center);		
		}
    }

    IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        level1Parent.SetActive(lvl1Active);
        level2Parent.SetActive(!lvl1Active);
        if(lvl1Active)
        {
            level1Parent.SetActive(true);
        }
        else
        {
            level2Parent.SetActive(true);
        }
    	flash=Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFlash().GetComponent<AlphaOverTime>();
		Camera.main.backgroundColor = currentBGColor = lvl1Active ? lvl1BGColor : lvl2BGColor;

	}

    void Update ()
    {
		// PlayerScript.inGame gates the toggle, so Space does nothing outside play.
		if (Input.GetKeyDown(KeyCode.Space) && PlayerScript.inGame)
        {
			lvl1Active = !lvl1Active;
            Camera.main.backgroundColor = currentBGColor = lvl1Active ? lvl1BGColor : lvl2BGColor;
			
			UnitVoiceAudio.PlayRandomSfx(switchClip, CameraScript.instance.transform.position.x);
			
            if (lvl1Active)
            {
                level2Parent.SetActive(false);
                level1Parent.SetActive(true);
            }
            else
            {
                level1Parent.SetActive(false);
                level2Parent.SetActive(true);
            }
            flash.Restart();

            //Kills units out of bounds
            Collider2D[] overlaps = Physics2D.OverlapAreaAll(new Vector2(-999999f, -5.422376f), new Vector2(999999f, -5004.4224f), LayerMasks.bunnyLayerMask);   //lowest X. highest Y
            foreach(Collider2D col in overlaps)
            {
                Health hel = col.GetComponent<Health>(); 
                if(hel) hel.Kill();
            }

            // Listeners run last, after the new parent is active and the bunnies in that band have
            // been killed.
            onSwitch.Invoke();
        }
	}
}
