/*
 * Pans the camera between flags. Q and E box-cast left or right from the current x on the flag
 * layer. PanTo, also reachable through the static JumpToPoint, sets a target and an end time based
 * on panSpeed. Update moves CameraScript's x toward the target until that time, then snaps it
 * there once.
 */
using Game.Difficulty;
using UnityEngine;

public class UnitJump : MonoBehaviour 
{
	public static UnitJump instance;

	[HideInInspector] public float targetXPos;
	[HideInInspector] public float panUntil;
	[HideInInspector] public float currentXPos;
	[HideInInspector] public int windmillTargetIndex;
	public float panSpeed = 100;

	public static void JumpToPoint(float xTarget)
	{
		if(instance)
		{
			instance.PanTo(xTarget);
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start () 
	{
		targetXPos = currentXPos = transform.position.x;
		// A far-past end time means no pan runs until PanTo is called.
		panUntil = -5000;
	}

	public void Restart()
	{
		LevelManager.currentLevel.LoadLevel(true);
	}

	void Update()
	{

		if(Time.time < panUntil)
		{
			float xPos = CameraScript.instance.xPosition;
			xPos = Mathf.MoveTowards(xPos, targetXPos, Time.deltaTime * panSpeed);
			CameraScript.instance.xPosition = xPos;
		}
		else
		{
			if ( !float.IsNaN(targetXPos))
			{
				CameraScript.instance.xPosition = targetXPos;
				// Setting the target to NaN marks the snap as done, so it happens once per pan and
				// later frames only track the unit's x.
				targetXPos = float.NaN;
			}

			currentXPos = transform.position.x;
		}

		RaycastHit2D hit;

		if(Input.GetKeyDown(KeyCode.Q))
		{
			// The cast starts 1.5 units past currentXPos and is 5000 units tall, so it finds the
			// nearest flag on that side at any height.
			hit = Physics2D.BoxCast(new Vector2(currentXPos - 1.5f, 0), new Vector2(.1f,5000), 0, Vector2.left, 5000, LayerMasks.flagMask);

			if(hit)
			{
				PanTo(hit.transform.position.x);
			}
		}

		if(Input.GetKeyDown(KeyCode.E))
		{
			hit = Physics2D.BoxCast(new Vector2(currentXPos + 1.5f, 0), new Vector2(.1f,5000), 0, Vector2.right, 5000, LayerMasks.flagMask);

			if(hit)
			{
				PanTo(hit.transform.position.x);
			}
		}
	}


	void PanTo(float targetPos)
	{
		targetXPos = currentXPos = targetPos;

		// The duration is distance divided by speed. For example, 50 units at 100 per second pans
		// for 0.5 s.
		panUntil = Time.time + Mathf.Abs(targetXPos - CameraScript.instance.xPosition) / panSpeed;
	}
}
