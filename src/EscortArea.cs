/*
 * Goal zone that ends an escort level. Awake keeps the first instance as the static singleton and
 * finds the escort unit among the parent's children if none is assigned. It also mirrors this
 * zone's children when that unit starts to its left. EscortUnit calls inArea every physics step.
 * On success, IntiateParty fires onReach, adds an explosion at the unit, passes the end-screen
 * timings to BadgePerson, plays party audio, removes this component and disables the unit's
 * eatable collider.
 */
using UnityEngine;
using UnityEngine.Events;
using Game.Audio;
using Game.AI;

public class EscortArea : MonoBehaviour {
    public static EscortArea instance;

    public float width;
    [SerializeField]
    public float minPenetration;

    [SerializeField]
    public UnityEvent onReach;

    [SerializeField]
    public BadgePerson.EndScreenSettings endScreenSettings;

    [SerializeField]
    public EscortUnit escortUnit;

    public const float glauberZPos = 1.973425f;

    public void Awake() {
        // Any later instance returns here and leaves the existing singleton unchanged.
        if (instance)
            return;

        instance = this;

        if (escortUnit == null) {
            escortUnit = transform.parent.GetComponentInChildren<EscortUnit>();
        }

        if (escortUnit) {
            if (escortUnit.transform.position.x < transform.position.x) {
                for (int i = 0; i < transform.childCount; i++) {
                    transform.GetChild(i).SetXScale(-1f);
                }
            }
        }
    }

    void Start()
    {
		MoveAnimation moveAnimation = GetComponentInChildren<MoveAnimation> (true);
		if (moveAnimation) {
			moveAnimation.transform.SetZ (glauberZPos);
		}
    }

    #region State and updating

    #region Properties

    public bool Alive() {
        return this;
    }

    #endregion

    public bool inArea(float xPos, float yPos, float width = 0f) {
        // Reached when horizontal distance is under both half-widths combined and vertical
        // distance under 1. For example, area width 3 at x 10 and unit width 1 at x 13.5 gives 3.5
        // < 4.
        float curX = transform.position.x - xPos;

        return
            Mathf.Abs(curX) < width + this.width &&
            Mathf.Abs(transform.position.y - yPos) < 1f;
    }

    #region Gameplay

    public void Update() { }

    public void IntiateParty() {
        onReach.Invoke();

        AiHelper.AddExplosion(escortUnit.transform.position, 40f, 30f);
        
        BadgePerson.pointOfInterest = this.transform.position.x;
        BadgePerson.timePreVictory = endScreenSettings.timePreVictory;
        BadgePerson.timePreSlowMo = endScreenSettings.timePreSlowMo;
        EndScreenAudio.PlayPrincessParty();

        // Unity defers Destroy to the end of the frame, so the collider line below still runs.
        Destroy(this);

        escortUnit.eatableCarrotPerson.GetComponent<Collider2D>().enabled = false;
	}

	#endregion

	#endregion
    
    #region Debug

    public void OnDrawGizmosSelected() {
        float xPos = transform.position.x;

        // The gizmo lines sit at width plus minPenetration on each side of the zone.
        float curWidth = width + minPenetration;

        Gizmos.color = Color.white;

        Gizmos.DrawLine(new Vector3(xPos - curWidth, -5000f), new Vector3(xPos - curWidth, 5000f));
        Gizmos.DrawLine(new Vector3(xPos + curWidth, -5000f), new Vector3(xPos + curWidth, 5000f));
    }

    #endregion

    public Sprite ClockPicture()
    {
        return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenClockSprite();
    }
}
