/*
 * Moves a kinematic platform between two stopping points: one at the ground or a target platform's
 * height, and one at the platform's own starting height. Intialise builds the points, the door
 * colliders that ride with the platform and the gate colliders left behind at each point.
 * SetStoppingPoint closes the doors, parents the units on board and gates the point being left;
 * FixedUpdate then steps toward the target and, on arrival, reverses all three. A static list
 * keeps elevators sorted by x, and that index names an elevator in multiplayer messages and
 * NetworkElevator mirrors.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Game.AI;

public class ElevatorPlatform : PlatformBase
{
    /// <summary>
    /// Background copy of an elevator that only slides its local y between two limits, driven by
    /// movingUp and speed, filed under the elevator's index in ElevatorPlatform.orderedInstances.
    /// </summary>
    public class NetworkElevator : MonoBehaviour
    {
        public static NetworkElevator[] orderedInstances;
        public float localYUpPos;
        public float localYDownPos;
        public bool movingUp;
        public float speed;
        public int elevatorIndex;
        public void BaseOn(ElevatorPlatform elevatorPlatform)
        {
            // Reallocating when the elevator count changes drops mirrors registered earlier, so
            // only mirrors based once the count has settled stay in the array.
            if(orderedInstances == null || orderedInstances.Length != ElevatorPlatform.orderedInstances.Count)
            {
                orderedInstances = new NetworkElevator[ElevatorPlatform.orderedInstances.Count];
            }

            localYUpPos = 0;
            localYDownPos = BGPlayerVisualizer.YInBG(elevatorPlatform.bottomStoppingPoint.yPos);
            speed = elevatorPlatform.speed;
            movingUp = elevatorPlatform.currentTargetStoppingPoint == elevatorPlatform.topStoppingPoint;
            // IndexOf needs the elevator to be listed already, which its Start does, so this index
            // matches the x order used in network messages.
            elevatorIndex = ElevatorPlatform.orderedInstances.IndexOf(elevatorPlatform);

            orderedInstances[elevatorIndex] = this;

            if(NetworkingBGControl.networkElevators == null)
            {
                NetworkingBGControl.networkElevators = new NetworkElevator[ElevatorPlatform.orderedInstances.Count];
            }
            NetworkingBGControl.networkElevators[elevatorIndex] = this;

        }
        public void Update()
        {
            float localY = transform.localPosition.y;
            localY += (movingUp ? speed : -speed) * Time.deltaTime;
            localY = Mathf.Clamp(localY, localYDownPos, localYUpPos);

            transform.SetLocalY(localY);
        }
    }

	/// <summary>
	/// One height the platform can stop at. Gates are toggled only when blockWhenAbsient is set;
	/// the ground point made without a target platform has it false and gets no gates.
	/// </summary>
	public class StoppingPoint
	{
		public bool leftDoorOpenable; 
		public bool rightDoorOpenable;
        public float yPos;
        public bool blockWhenAbsient;

        public BoxCollider2D absientBoxCollLeft;
        public BoxCollider2D absientBoxCollRight;

        public StoppingPoint(bool leftDoorOpenable, bool rightDoorOpenable, float yPos, bool blockWhenAbsient)
		{
			this.leftDoorOpenable = leftDoorOpenable;
			this.rightDoorOpenable = rightDoorOpenable;
            this.yPos = yPos;
            this.blockWhenAbsient = blockWhenAbsient;
        }

        public void SetAbsientGatesState(bool state)
        {
            if (blockWhenAbsient)
            {
                absientBoxCollLeft.enabled = state;
                absientBoxCollRight.enabled = state;
            }
        }
	}
	[HideInInspector]
    public static List<ElevatorPlatform> orderedInstances; 

	[HideInInspector]
	public BoxCollider2D leftDoor;
	[HideInInspector]
	public BoxCollider2D rightDoor;

	[HideInInspector]
	public List<StoppingPoint> stoppingPoints;

    [HideInInspector]
    public StoppingPoint bottomStoppingPoint;
    [HideInInspector]
    public StoppingPoint topStoppingPoint;

    [HideInInspector]
	public List<UnitMovement> inElevatorUnits;

	StoppingPoint currentTargetStoppingPoint;

	[HideInInspector]
	public bool currentTargetReached;
    [HideInInspector]
    public Bound1D elevatorBound;
    [HideInInspector]
    public Rigidbody2D rigidBod;

    [Header("MAKE SURE A WHITE PLATFORM IS DIRECTLY ABOVE IT")]
    [Header("If empty will go to ground")]
    public PlatformManager targetPlatformManager;
    [Header("This is temporary till we decide if we want that or no")]
    public bool canPickupCows;
    [Header("This is a temp thing (Cant be used to half open a pit)")]
    public bool openPitsOnGroundReach;


    private Pit bottomPit;

    public Bound1D bound1;
    public Bound1D bound2;

    public float speed = 5;

    StoppingPoint lastStoppingPoint;

	/// <summary>
	/// Places two movement blocks at the platform's left and right edges, at the stopping point's
	/// world height. They are parented to the platform's parent, so they stay at that height while
	/// the platform moves.
	/// </summary>
	public void AddAbsientGatesTo(StoppingPoint stoppingPoint)
	{
		var localRect = LocalRect();
        BoxCollider2D left = AiHelper.GetMovementBlock();
        BoxCollider2D right = AiHelper.GetMovementBlock();
        left.transform.SetParent(transform.parent);
        right.transform.SetParent(transform.parent);

		float xPos = transform.localPosition.x;
		left.transform.SetLocalX(xPos + localRect.xMin);
		right.transform.SetLocalX(xPos + localRect.xMax);
        left.transform.SetY(stoppingPoint.yPos);
        right.transform.SetY(stoppingPoint.yPos);

        stoppingPoint.absientBoxCollLeft = left;
        stoppingPoint.absientBoxCollRight = right;
	}

	public override void Intialise()
	{
		base.Intialise();
        spriteRend.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetElevatorPlatformBaseSprite();
		// Colliders and stopping points are built only at runtime; in the editor the sprite is
		// just tinted white.
		if (Application.isPlaying) 
		{
			// A null door marks the first call, so repeated calls from Awake and
			// SetStoppingPointByIndex build nothing twice.
			if (leftDoor == null) 
			{
				leftDoor = AiHelper.GetMovementBlock();
				rightDoor = AiHelper.GetMovementBlock();
				leftDoor.transform.SetParent(transform);
				rightDoor.transform.SetParent(transform);

                leftDoor.enabled = false;
                rightDoor.enabled = false;

				stoppingPoints = new List<StoppingPoint>();

				Bounds b = spriteRend.bounds;
                elevatorBound = new Bound1D(b.min.x, b.max.x);

                // Index 0 is the ground point with no gates, or the target platform's height with
                // gates and an opening carved in that platform across the elevator's width.
                if (!targetPlatformManager)
                {                    
                    stoppingPoints.Add(new StoppingPoint(true, true, GroundSpriteCreator.groundYPosition, false));
                }
                else
                {
                    stoppingPoints.Add(new StoppingPoint(true, true, targetPlatformManager.transform.position.y, true));
                    
                    AddAbsientGatesTo(stoppingPoints[0]);

                    targetPlatformManager.CreateElevatorSpace(elevatorBound);
                }



                // Index 1 is the starting height, and a side door is openable there only when that
                // neighbour exists. The platform starts parked here with its target reached.
                var top = new StoppingPoint(leftNeighbour, rightNeighbour, transform.position.y, true);
                AddAbsientGatesTo(top);

                stoppingPoints.Add(top);
                currentTargetStoppingPoint = top;
				currentTargetReached = true;

                rigidBod = gameObject.AddComponent<Rigidbody2D>();
                rigidBod.bodyType = RigidbodyType2D.Kinematic;

                // Sorts the two points by height. For example, ground at -5 and start at 3 give
                // top = index 1 and bottom = index 0.
                if (stoppingPoints[0].yPos > stoppingPoints[1].yPos)
                {
                    topStoppingPoint = stoppingPoints[0];
                    bottomStoppingPoint = stoppingPoints[1];
                }
                else
                {
                    topStoppingPoint = stoppingPoints[1];
                    bottomStoppingPoint = stoppingPoints[0];
                }
			}
		}
		else
		{
			spriteRend.color = Color.white;
		}
	}

	public override void Awake()
    {
        base.Awake();
		TryIntialise();
        gameObject.tag = "IL";
    }
    public override void Start()
    {
        
        base.Start();
        
        if (openPitsOnGroundReach)
        {
            bottomPit = Pit.GetPitAtX(elevatorBound.center);
            if (!bottomPit)
            {
                bottomPit = Pit.GetNextPit(elevatorBound.min, elevatorBound.max);
            }
        }

        if(orderedInstances == null)
        {
            orderedInstances = new List<ElevatorPlatform>();
        }

        // Insertion keeps the list sorted by x: with elevators at 0 and 10, one at 5 goes to index
        // 1, and an equal x goes after the existing one.
        Vector2 thisPos = transform.position;
        bool inserted = false;
        for (int i = 0; i < orderedInstances.Count; i++)
        {
            Vector2 iPos = orderedInstances[i].transform.position;
            if(thisPos.x < iPos.x)
            {
                inserted = true;
                orderedInstances.Insert(i, this);
                break;
            }
        }
        if (!inserted)
        {
            orderedInstances.Add(this);
        }
    }

    public void OnDestroy()
    {
        orderedInstances.Remove(this);
    }

    public void FixedUpdate()
    {
        Vector2 currentPos = transform.position;
        // Each physics step moves speed * step toward the target, e.g. 5 * 0.02 = 0.1 units. Once
        // MoveTowards lands on the target, the next step finds the gap under 0.0001 and runs the
        // arrival.
        if (!currentTargetReached)
        {
            float dif = currentTargetStoppingPoint.yPos - currentPos.y;
            if (Mathf.Abs(dif) < .0001f)
            {
                rigidBod.MovePosition(new Vector2(currentPos.x, currentTargetStoppingPoint.yPos));
                

                // Arrival opens both doors, lifts this point's gates so units can walk off, then
                // reparents carried units to their ground.
                leftDoor.enabled = false;
                rightDoor.enabled = false;
                currentTargetStoppingPoint.SetAbsientGatesState(false);
                currentTargetReached = true;
                FreeUnits();
            }
            else
            {
                currentPos.y = Mathf.MoveTowards(currentPos.y, currentTargetStoppingPoint.yPos, speed * Time.deltaTime);
                rigidBod.MovePosition(currentPos);
            }
        }
        else if (bottomPit && (Mathf.Abs(currentPos.y - GroundSpriteCreator.groundYPosition) < .001f))
        {
            // While the platform rests at ground height, the pit is disabled again every step, so
            // it stays disabled as long as the platform sits there.
            bottomPit.DisableForSeconds(.4f);
        }

    }

    public void SetStoppingPointByIndex(int index)
    {
        // Builds the stopping points first, so a call before Awake still works. In the editor
        // stoppingPoints stays null and the call is ignored.
        TryIntialise();

        if (stoppingPoints != null)
        {
            SetStoppingPoint(stoppingPoints[index]);
        }
    }

    public void SetStoppingPoint(StoppingPoint stoppingPoint)
    {
        // A repeat of the last requested point is ignored. lastStoppingPoint starts null, so the
        // first call goes ahead even for the point already reached, and FixedUpdate finds it
        // arrived on the next step.
        if(lastStoppingPoint == stoppingPoint)
        {
            return;
        }
        lastStoppingPoint = stoppingPoint;
        // Departure work runs only when parked; a call mid-travel just retargets, leaving doors
        // closed and carried units attached.
        if (currentTargetReached)
        {
            leftDoor.enabled = true;
            rightDoor.enabled = true;
            // Units standing in the door areas are moved out so the closing doors don't trap them.
            AiHelper.TeleportUnitsOutOfArea(leftDoor.GetBound1D(), transform.position.y);
            AiHelper.TeleportUnitsOutOfArea(rightDoor.GetBound1D(), transform.position.y);

            List<UnitMovement> units;
            if (canPickupCows)
            {
                units = AiHelper.GetUnitsInAreaIncludingCow(elevatorBound, transform.position.y);
            }
            else
            {
                units = AiHelper.GetUnitsInArea(elevatorBound, transform.position.y);
            }
            for (int i = 0; i < units.Count; i++)
            {
                // Parenting units to the platform makes them ride with it until FreeUnits or
                // TryFreeUnit reparents them.
                units[i].transform.SetParent(transform);
            }
            inElevatorUnits = units;

            currentTargetStoppingPoint.SetAbsientGatesState(true);
        }
        currentTargetReached = false;
        currentTargetStoppingPoint = stoppingPoint;

        if(MultiplayerManager.isActive && orderedInstances != null)
        {
            // Sends the elevator's x-order index and whether it now heads to the top point.
            NetworkingBGControl.localPlayer.IntiateElevatorDirectionChange(orderedInstances.IndexOf(this), stoppingPoint == topStoppingPoint);
        }

    }
    public void FreeUnits()
    {
        // Null entries are skipped, and the list is cleared either way.
        for (int i = 0; i < inElevatorUnits.Count; i++)
        {
            if (inElevatorUnits[i] != null)
            {
                inElevatorUnits[i].transform.SetParent(inElevatorUnits[i].belongingGround.transform);
            }
        }
        inElevatorUnits.Clear();
    }
    public void TryFreeUnit(UnitMovement unitMovement)
    {
        if (inElevatorUnits.Contains(unitMovement))
        {
            unitMovement.transform.SetParent(unitMovement.belongingGround.transform);
            inElevatorUnits.Remove(unitMovement);
        }
    }

    public override void UpdateSize()
    {
        base.UpdateSize();
        var rect = LocalRect();
        // The doors are absent until runtime Intialise creates them; they sit at the local left
        // and right edges at the platform's own height.
        if (leftDoor && rightDoor)
        {
            leftDoor.transform.SetLocalXY(new Vector2(rect.xMin, 0));
            rightDoor.transform.SetLocalXY(new Vector2(rect.xMax, 0));
        }
    }

	public void OnDrawGizmosSelected()
	{
        Gizmos.color = Color.white;
        if (leftDoor)
        {
            bound1 = leftDoor.GetBound1D();
            bound1.GizmosDraw(transform.position.y + .5f);
        }
        if (rightDoor)
        {
            bound2 = rightDoor.GetBound1D();
            bound2.GizmosDraw(transform.position.y + .5f);
        }
	}
}
