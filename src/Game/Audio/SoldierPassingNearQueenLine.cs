/*
 * After a random start delay of up to 400 seconds, checks every frame for units in a narrow band
 * at its x position down to the ground level. On finding a Soldier it plays a voice line and
 * removes itself, so the line plays at most once per component.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.AI;
using System;
namespace Game.Audio
{
    public class SoldierPassingNearQueenLine : MonoBehaviour
    {
        const float maxCoolDown = 400;//no harm doing more a but more frequently this time
        float timeTillLineAllowed;

        // Use this for initialization
        void Start()
        {
            AudioManager.Intialize();
            timeTillLineAllowed = Time.time + UnityEngine.Random.Range(0, maxCoolDown);
        }

        private void Update()
        {
            if (Time.time > timeTillLineAllowed)
            {
                Bound1D bound = Bound1D.PosWidth(transform.position.x, 0.5f);
                float bottom = GroundSpriteCreator.groundYPosition;
                List<UnitMovement> nestedUnits = AiHelper.GetUnitsInArea(bound, bottom);
                foreach (var item in nestedUnits)
                {
                    if (item.flagManager.type == FlagManager.FlagType.Soldier)
                    {
                        // Destroy takes effect after this frame, so the line below still runs.
                        Destroy(this);
                        UnitVoiceAudio.PlayPrincessSoldierPassingNearby(transform.position.x);
                        return;
                    }
                }
            }
        }

    }
}
