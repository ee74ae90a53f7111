/*
 * Releases medal objects one at a time on the end screen. AwardObject attaches a MedalZoomIn with
 * the shared settings, deactivates the object and inserts it into the static queue at the
 * requested index, clamped to the queue length. Update then activates the head of the queue every
 * timeBetweenMedals seconds after an initial delay, and activation lets the MedalZoomIn start its
 * zoom.
 */
using Game.Audio;
using System.Collections.Generic;
using UnityEngine;

namespace Game.EndScreen
{
    public class MedalAwarder : MonoBehaviour
    {
        public static List<MedalZoomIn> medalZooms;
        public static List<MedalZoomIn> currentlyZooming;
        public static MedalAwarder instance;

        public MedalZoomSettings medalSettings;

        public const float timeBetweenMedals = .4f;
        [HideInInspector]
        public float timeOfLastMedalAdded;

        public SpriteRenderer[] toAddToZoomList; 

        public static MedalZoomIn AwardObject(GameObject objec, int medalIndex)
        {
            MedalZoomIn medal = objec.AddComponent<MedalZoomIn>();
            medal.zoomSettings = instance.medalSettings;

            // Example: index 2 on a queue holding 1 item appends at position 1, so gaps in star
            // indices do not throw.
            medalZooms.Insert(Mathf.Min(medalIndex, medalZooms.Count),medal);

            //initially an inactive object will until awarded
            objec.SetActive(false);

            return medal;
        }

        private void Awake()
        {
            instance = this;
            medalZooms = new List<MedalZoomIn>(3);
            currentlyZooming = new List<MedalZoomIn>();
            // The first award happens once unscaled time exceeds this value plus 0.4, that is 1.9
            // seconds after Awake.
            timeOfLastMedalAdded = Time.unscaledTime + 1.5f;
        }
        private void Start()
        {
            foreach (SpriteRenderer spriteRend in toAddToZoomList)
            {
                //needs to be laster, because we hide the "medal" object there is no point in seperating children of medal
                AwardObject(spriteRend.gameObject, medalZooms.Count);
            }
        }
        private void Update()
        {
            if(timeOfLastMedalAdded + timeBetweenMedals < Time.unscaledTime)
            {
                timeOfLastMedalAdded = Time.unscaledTime;
                AwardNextMedal();
            }
        }
        void AwardNextMedal()
        {
            if (medalZooms.Count == 0)
            {

                return;
            }
            medalZooms[0].gameObject.SetActive(true);
            medalZooms.RemoveAt(0);
        }
    }
}
