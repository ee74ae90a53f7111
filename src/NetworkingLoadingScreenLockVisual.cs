/*
 * Animates the loading-screen locks. Two lock objects rotate toward 90 degrees while locking and
 * back to 0 otherwise, at rotationSpeed degrees per unscaled second. Once selfLoadComplete is set,
 * two glow sprites grow in width. The locking property plays its rotate sound only when the value
 * actually changes, so assigning it every frame stays silent.
 */
using UnityEngine;
using Game.Audio;

public class NetworkingLoadingScreenLockVisual : MonoBehaviour
{

	public bool _locking;
	public bool locking
    {
        get
        {
			return _locking;
        }
		set
        {
			if(_locking != value)
            {
				_locking = value;
				OtherSFX.PlayLoginScreenDoorRotate();
            }
        }
    }
	public GameObject lock1;
	public GameObject lock2;

	public SpriteRenderer leftGlow;
	public SpriteRenderer rightGlow;

	public float rotationSpeed = 180;

	public const float timeForCloseGear = .5f;

	public const float timeForGlowComplete = .5f;

	public float leftMaxLength;
	public float rightMaxLength;

	[HideInInspector]
	public float currentAngle;

	public bool selfLoadComplete;
	public bool enemyLoadComplete;
	[HideInInspector]
	public float currentGlowWidth;

	public bool unlockStart;

	// Use this for initialization
	void Start()
    {
		currentAngle = 0;
	
	}

    // Update is called once per frame
    void Update ()
	{
		// At the default 180 degrees per second, a full 90-degree turn takes 0.5 s.
		currentAngle = Mathf.MoveTowards(currentAngle, (locking)? 90: 0, Time.unscaledDeltaTime * rotationSpeed);

		lock1.transform.SetLocalZRot(currentAngle);

		lock2.transform.SetLocalZRot(currentAngle);

		if (selfLoadComplete)
		{
			// Grows by rightMaxLength every timeForGlowComplete seconds, so the right glow is full
			// after 0.5 s; for example, rightMaxLength 2 grows 4 units per second. The left glow
			// is clamped to its own maximum.
			currentGlowWidth += Time.unscaledDeltaTime * (rightMaxLength / timeForGlowComplete);
			
			leftGlow.size = new Vector2(Mathf.Clamp(currentGlowWidth, 0,leftMaxLength), leftGlow.size.y);
			rightGlow.size = new Vector2(Mathf.Clamp(currentGlowWidth, 0, rightMaxLength), rightGlow.size.y);
		}

	}

	/// <summary>
	/// NetworkLoadingScreen calls this on every frame of its last 0.5 s of waiting; the guard on
	/// the locking property keeps the rotate sound to a single play.
	/// </summary>
	public void StartUnlock()
    {
		leftGlow.GetComponent<SpriteTintOverTime>().enabled = true;
		rightGlow.GetComponent<SpriteTintOverTime>().enabled = true;
		locking = false;
    }

}
