/*
 * Drives scripted camera pans. PlayCinematic hands a CinematicPoint to SetCinematic, which records
 * the start time and camera x, disables CameraScript, and optionally takes unit control and
 * switches music. LateUpdate then moves the camera along the point's curve and, after length plus
 * waitAfterwards, either turns the point into a return trip or restores control and fires its
 * events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using SceneManager = UnityEngine.SceneManagement.SceneManager;



public class CinematicsDirector : MonoBehaviour
{
    [System.Serializable]
    public class CinematicPoint
    {
        public float endPos;
        public float length;
        public float waitAfterwards;

        public bool loopBack;
        public float loopBackLength;


        public UnityEvent onReach;
        public UnityEvent onOver;

        public bool disableUnitControl;
        public bool actionCutoff;

        public bool useFlash;
        public float FlashTime;

        /// <summary>
        /// Maps progress 0..1 to movement 0..1; keys above 1 or below 0 overshoot the target, since
        /// interpolation is unclamped.
        /// </summary>
        public AnimationCurve movementCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    }


    public List<CinematicPoint> cinematicPoints;


    CinematicPoint currentCinematic;
    float timeOfCinematicStart;
    float cinematicStartPoint;

    public float time
    {
        get
        {
            // With scaledTime false the pan advances on unscaled time, even when timeScale is 0.
            return scaledTime ? Time.time : Time.unscaledTime;
        }
    }

    [HideInInspector]
    public AlphaOverTime flash;

    public bool scaledTime = true;

    public bool enableOverrideCameraYPos;
    public float overrideCameraYPos;

    public bool enableOverrideCameraZPos;
    public float overrideCameraZPos;

    public bool useDialogueMusic;

    private void LateUpdate()
    {
        if(currentCinematic != null)
        {
            var currentCameraPos = CameraScript.instance.transform.position;

            var currentCinematicTime = time - timeOfCinematicStart;
            var cinematicPercentage = currentCinematicTime / currentCinematic.length;
            // Example: start 10, endPos 30, length 2, one second in with the default curve gives
            // 0.5, so x = 20. Past 1 the default curve keeps its last key, holding the camera at
            // endPos during waitAfterwards.
            currentCameraPos.x = ( Mathf.LerpUnclamped(cinematicStartPoint, currentCinematic.endPos, currentCinematic.movementCurve.Evaluate(cinematicPercentage)) );

            if (enableOverrideCameraYPos)
            {
                // Y and Z ease toward their overrides by a deltaTime fraction each frame instead
                // of following the curve.
                currentCameraPos.y = Mathf.Lerp(currentCameraPos.y, overrideCameraYPos, Time.deltaTime);
                CameraScript.instance.transform.position = currentCameraPos;
            }
            else
            {
                CameraScript.instance.position = currentCameraPos;
            }

            if (enableOverrideCameraZPos)
            {
                currentCameraPos.z = Mathf.Lerp(currentCameraPos.z, overrideCameraZPos, Time.deltaTime);
                CameraScript.instance.transform.position = currentCameraPos;
            }
            else
            {
                CameraScript.instance.position = currentCameraPos;
            }





            if (currentCinematic.useFlash)
            {
                flash.CineFlash(currentCinematic.FlashTime);
                // Clearing useFlash on the stored point makes the flash fire on one frame only,
                // and a later replay of that point does not flash.
                currentCinematic.useFlash = false;
            }

            if (currentCinematic.actionCutoff)
            {
                // Called every frame, this keeps the bars up until one second after the pan's last
                // frame; with length 8 the bars take 2 s to open.
                ActionCutoff.CutoffFor(1, currentCinematic.length / 4);
            }


            if (currentCinematicTime > currentCinematic.waitAfterwards + currentCinematic.length)
            {
                if(currentCinematic.loopBack)
                {
                    // The point itself is turned into a return trip to the start x, with no wait;
                    // loopBack being cleared means the return ends through the other branch.
                    currentCinematic.loopBack = false;
                    currentCinematic.endPos = cinematicStartPoint;
                    currentCinematic.waitAfterwards = 0;
                    currentCinematic.length = currentCinematic.loopBackLength;

                    currentCinematic.onReach.Invoke();
                    // RemoveAllListeners drops only listeners added at run time; events set in the
                    // Inspector still fire on later calls.
                    currentCinematic.onReach.RemoveAllListeners();

                    SetCinematic(currentCinematic);
                }
                else
                {
                    if (currentCinematic.disableUnitControl)
                    {
                        // Control comes back only if this point took it away.
                        UnitControl.controlEnabled = true;
                    }

                    CinematicPoint pointToInvoke = currentCinematic;

                    if(useDialogueMusic)
                    {
                        Game.Audio.BackgroundMusic.targetVolume = 1;
                        CinematicsMusicManager.StopCinematicMusic();
                    }

                    // The point is cleared before its events run, so a handler that calls
                    // PlayCinematic keeps the new point.
                    currentCinematic = null;
                    CameraScript.instance.enabled = true;



                    pointToInvoke.onOver.Invoke();
                    pointToInvoke.onOver.RemoveAllListeners();

                    pointToInvoke.onReach.Invoke();
                    pointToInvoke.onReach.RemoveAllListeners();


                }

                
            }
        }
    }

    void SetCinematic(CinematicPoint cinematicPoint)
    {
        if (useDialogueMusic)
        {
            Game.Audio.BackgroundMusic.targetVolume = 0;
            CinematicsMusicManager.StartCinematicMusic();
        }


        // While the component is disabled its update callbacks don't run, leaving the camera to
        // this director.
        CameraScript.instance.enabled = false;

        currentCinematic = cinematicPoint;
        timeOfCinematicStart = time;

        // The start x is read from CameraScript.position, so a return trip begins where the
        // outgoing pan ended.
        cinematicStartPoint = CameraScript.instance.position.x;



        if (currentCinematic.disableUnitControl)
        {
            UnitControl.controlEnabled = false;
        }

        if (currentCinematic.useFlash)
        {
            flash = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFlash().GetComponent<AlphaOverTime>();
        }
    }

    public void PlayCinematic(int index)
    {
        
        // Replaces any running point without firing its events; an index outside the list throws.
        SetCinematic(cinematicPoints[index]);
    }

    private void OnDrawGizmosSelected()
    {
        Vector3 pos = transform.position;


        if(cinematicPoints != null)
        {
            foreach (var c in cinematicPoints)
            {
                Gizmos.color = Color.red;

                // Marks each endPos with a red 2×2 cube at this object's y and z.
                pos.x = c.endPos;
                Gizmos.DrawWireCube(pos, new Vector3(2, 2, 1));
            }
        }
        
    }

    public static void LoadStartScreen()
    {
        // The level load is deferred into the transition's callback.
        CircleTransitionScript.LoadLevel(() => {
            LevelLoader.LoadLevel(LevelLoader.LevelName.StartScreen);
        }, true);
    }
}
