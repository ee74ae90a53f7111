/*
 * Loops the object through waypoints offset from its starting position, with each leg taking its
 * timeToArrive scaled by speedModifier. While it is still leaving the first waypoint, it stretches
 * a rectangle sprite between the object and that waypoint. Update wraps elapsed time by Length,
 * subtracts leg durations until the current leg is found, and lerps between that leg's endpoints.
 * On later legs the rectangle is collapsed to zero scale.
 */
using Game;
using UnityEngine;

namespace Game.Animation
{
    public class MultiSelectTutorialGhostAnimation : MonoBehaviour
    {
        public WayPoint[] wayPoints;
        [System.Serializable]
        public class WayPoint
        {
            /// <summary>
            /// The minimum above zero keeps the division by timeToArrive in Update from dividing by
            /// zero.
            /// </summary>
            [Range(0.000001f, 5)]
            public float timeToArrive;
            public Vector3 position;
        }
        [HideInInspector]
        public Vector3 startPosition;

        [HideInInspector]
        public float startTime;
        [SerializeField]
        public SpriteRenderer rectangle;
        Vector3 startRectPos;

        [SerializeField]
        public float speedModifier = 1;

        void Awake()
        {
            startPosition = transform.position;
            // This fixes one corner of the rectangle at the first waypoint in world space.
            startRectPos = transform.position + wayPoints[0].position;
            startTime = Time.time;
        }
        void Update()
        {
            // speedModifier divides elapsed time, so a value of 2 plays the loop at half speed.
            float time = (Time.time - startTime) / speedModifier;
            time %= Length();//We can do this because length is the sum of all the time it takes to travel from once point to the next
            WayPoint wayPoint1 = wayPoints[0];
            WayPoint wayPoint2 = wayPoints[0];
            Vector2 pos = transform.position;
            // pureT ends as the time spent inside the current leg, because it is saved only while
            // the remainder after subtracting a leg is still positive.
            float pureT = time;
            // With legs of 1, 2 and 1 seconds at elapsed 2.5, leg 0 leaves 1.5 and leg 1 goes
            // negative, so the ghost is 1.5/2 = 75% of the way from waypoint 0 to waypoint 1.
            // During the first second both endpoints are waypoint 0, so the first leg is a hold
            // there.
            for(int i = 0; i < wayPoints.Length; i++)
            {
                time -= wayPoints[i].timeToArrive;
                wayPoint2 = wayPoints[i];
                if(time <= 0)
                {
                    break;
                }
                wayPoint1 = wayPoints[i];
                pureT = time;
            }
            // The rectangle spans from last frame's position to the first waypoint while wayPoint1
            // is waypoint 0, which covers the hold and the leg out of it.
            if(wayPoint1 == wayPoints[0])
            {
                Extentions.SetByRect(rectangle, Rect.MinMaxRect(pos.x, pos.y, startRectPos.x, startRectPos.y));
            }
            else
            {
                rectangle.transform.localScale = new Vector3(0, 0, 1);
            }
            pureT /= wayPoint2.timeToArrive;
            transform.position = startPosition + Vector3.Lerp(wayPoint1.position, wayPoint2.position, pureT);
        }

        public float Length()
        {
            float val = 0;
            for(int i = 0; i < wayPoints.Length; i++)
            {
                val += wayPoints[i].timeToArrive;
            }
            return val;
        }
        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.cyan;
            for(int i = 0; i < wayPoints.Length; i++)
            {
                Gizmos.DrawWireSphere(transform.position + wayPoints[i].position, 0.2f);
            }
        }
    }
}
