/*
 * Replays a recorded game session in the editor by resampling its recorded frames onto a fixed 60
 * fps timeline and drawing pooled sprites at the stored positions. The recording bytes come either
 * from a Base64Url string given to PlayUncodedLevel, which keeps them in a static field and loads
 * the PlayBacker scene, or from the live GameRecording when U is pressed. The StartPlayBack
 * coroutine loads the level named in the recording, waits two frames, then precomputes camera X,
 * cursor and bunny positions per playback frame and builds one UnitPlayBack per unit type.
 * LateUpdate then calls DoPlayBack each frame, which advances currentTime and moves the sprites;
 * the slider and the inspector field both change currentTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Game.AI;
using UnityEngine.UI;
using System.Text;

public partial class GamePlayback : MonoBehaviour {
    #region Definitions
    /// <summary>
    /// Sprite set filled in the inspector; UnitPlayBack picks one sprite per capture type, and
    /// Start uses bunnySprite and cursor for its own pools.
    /// </summary>
    [System.Serializable]
    public class Visual {
        public Sprite bunnySprite;
        public Sprite soldierSprite;
        public Sprite archerSprite;
        public Sprite farmerSprite;
        public Sprite flagSprite;
        public Sprite cursor;
        public Sprite cowSprite;
        public Sprite queenSprite;
        public Sprite carrotSprite;
    }
    /// <summary>
    /// Holds the precomputed X positions of one unit type plus a fixed pool of renderers; it reads
    /// GamePlayback.instance and levelRect, so both must be set before construction.
    /// </summary>
    public class UnitPlayBack {
        public float[][] unitXPositions;//[frame][unit] X is unit X position
        public SpriteRenderer[] spriteRenderers;
        public UnitPlayBack(GameRecording.Recording rec, GameRecording.CaptureDevice.CaptureType captureType) {
            // Example: 300 recorded frames at 10 recordings per second last 30 s, giving 1800
            // playback frames at 60 fps.
            float time = (float)rec.frames.Count / (float)rec.recordingsPerSecond;
            int numberOfPlayBackFrames = (int)(time * GamePlayback.playBackFPS);
            
            unitXPositions = new float[numberOfPlayBackFrames][];

            for (int i = 0; i < numberOfPlayBackFrames; i++) {
                float currentTime = i / (float)GamePlayback.playBackFPS;
                // Fractional index into the recorded frames; playback frame 45 at 10 recordings
                // per second is 0.75 s, so 7.5, and recorded frames 7 and 8 are blended with
                // weight 0.5.
                float currentFrameTime = currentTime * rec.recordingsPerSecond;

                GameRecording.Frame currentRecFrame = rec.frames[(int)currentFrameTime];
                GameRecording.Frame currentRecFrame2;

                // At the last recorded frame both ends of the blend are the same frame, so
                // positions hold still instead of reading past the list.
                if (((int)currentFrameTime + 1) < rec.frames.Count) {
                    currentRecFrame2 = rec.frames[(int)currentFrameTime + 1];
                } else {
                    currentRecFrame2 = currentRecFrame;
                }

                GameRecording.UnitArray currentUnits;
                GameRecording.UnitArray currentUnits2;

                // Any capture type not listed here, Cow included, falls through to the cow array.
                if (captureType == GameRecording.CaptureDevice.CaptureType.Soldiers) {
                    currentUnits = currentRecFrame.soldierArray;
                    currentUnits2 = currentRecFrame2.soldierArray;
                } else if (captureType == GameRecording.CaptureDevice.CaptureType.Archers) {
                    currentUnits = currentRecFrame.archerArray;
                    currentUnits2 = currentRecFrame2.archerArray;
                } else if (captureType == GameRecording.CaptureDevice.CaptureType.Farmers) {
                    currentUnits = currentRecFrame.farmerArray;
                    currentUnits2 = currentRecFrame2.farmerArray;
                } else if (captureType == GameRecording.CaptureDevice.CaptureType.Flags) {
                    currentUnits = currentRecFrame.flagArray;
                    currentUnits2 = currentRecFrame2.flagArray;
                } else if (captureType == GameRecording.CaptureDevice.CaptureType.Carrot) {
                    currentUnits = currentRecFrame.carrotArray;
                    currentUnits2 = currentRecFrame2.carrotArray;
                } else if (captureType == GameRecording.CaptureDevice.CaptureType.Queen) {
                    currentUnits = currentRecFrame.queenArray;
                    currentUnits2 = currentRecFrame2.queenArray;
                } else {
                    currentUnits = currentRecFrame.cowArray;
                    currentUnits2 = currentRecFrame2.cowArray;
                }

                // The unit count comes from the earlier frame; where the later frame has fewer
                // units, the loop stops early and the remaining entries keep the default 0.
                int numberOfUnits = currentUnits.units.Length;

                unitXPositions[i] = new float[numberOfUnits];
                
                for (int j = 0; j < numberOfUnits && j < currentUnits2.units.Length; j++) {
                    unitXPositions[i][j] = Mathf.Lerp(currentUnits.units[j].GetUnitXPosition(GamePlayback.levelRect),
                        currentUnits2.units[j].GetUnitXPosition(GamePlayback.levelRect), currentFrameTime % 1);
                }
            }
                
            Sprite sprite;

            if (captureType == GameRecording.CaptureDevice.CaptureType.Soldiers) {
                sprite = GamePlayback.instance.visuals.soldierSprite;
            } else if (captureType == GameRecording.CaptureDevice.CaptureType.Archers) {
                sprite = GamePlayback.instance.visuals.archerSprite;
            } else if (captureType == GameRecording.CaptureDevice.CaptureType.Farmers) {
                sprite = GamePlayback.instance.visuals.farmerSprite;
            } else if (captureType == GameRecording.CaptureDevice.CaptureType.Flags) {
                sprite = GamePlayback.instance.visuals.flagSprite;
            } else if (captureType == GameRecording.CaptureDevice.CaptureType.Carrot) {
                sprite = GamePlayback.instance.visuals.carrotSprite;
            } else if (captureType == GameRecording.CaptureDevice.CaptureType.Queen) {
                sprite = GamePlayback.instance.visuals.queenSprite;
            } else {
                sprite = GamePlayback.instance.visuals.cowSprite;
            }

            // SetFrame indexes this pool by the unit count of a frame, so it assumes no frame
            // holds more than maxNumberOfUnits (20) units of this type.
            spriteRenderers = new SpriteRenderer[maxNumberOfUnits];
            
            for (int i = 0; i < spriteRenderers.Length; i++) {
                spriteRenderers[i] = new GameObject(i.ToString()).AddComponent<SpriteRenderer>();
                spriteRenderers[i].enabled = false;
                spriteRenderers[i].transform.SetParent(GamePlayback.instance.transform);
                // Renderers are fixed at ground height; only their X changes during playback.
                spriteRenderers[i].transform.SetY(GroundSpriteCreator.groundYPosition);
                spriteRenderers[i].sprite = sprite;
            }
        }

        /// <summary>
        /// Enables and places the first N renderers, N being this frame's unit count, and hides the
        /// rest; frame must be within unitXPositions.
        /// </summary>
        public void SetFrame(int frame) {
            float[] xPos = unitXPositions[frame];

            int i = 0;

            for (; i < xPos.Length; i++) {
                spriteRenderers[i].enabled = true;
                spriteRenderers[i].transform.SetX(xPos[i]);
            }

            for (; i < spriteRenderers.Length; i++) {
                spriteRenderers[i].enabled = false;
            }
        }
    }
    #endregion

    public const string recordingKey = "rec";
    /// <summary>
    /// Resampling rate for all precomputed arrays; DoPlayBack turns time into a frame index with a
    /// literal 60, so the two must agree.
    /// </summary>
    public const int playBackFPS = 60;
    /// <summary>
    /// Size of the bunny sprite pool; DoPlayBack assumes no frame has more bunnies than this.
    /// </summary>
    public const int maxNumberOfBunnies = 500;
    public const int maxNumberOfUnits = 20;

    /// <summary>
    /// Set in Start; UnitPlayBack reads visuals and the transform to parent its renderers.
    /// </summary>
    public static GamePlayback instance;

    /// <summary>
    /// Bytes left by PlayUncodedLevel for Start to pick up once the PlayBacker scene is running.
    /// </summary>
    public static byte[] levelToLoadOnStart;
    /// <summary>
    /// False while StartPlayBack waits and builds its arrays; DoPlayBack does nothing until it
    /// turns true.
    /// </summary>
    public static bool playbackReady;

    /// <summary>
    /// Negative values run playback backwards; the clamp in DoPlayBack keeps time within the
    /// recording.
    /// </summary>
    [Range(-2, 2)][Header("Play speed modifier")] public float speedModifier = 1;

    [Header("Used to display stuff")] public Visual visuals;

    /// <summary>
    /// Stays null until StartPlayBack builds it; LateUpdate treats a non-null value as playback
    /// having started.
    /// </summary>
    float[] cameraXPositions;
    /// <summary>
    /// Indexed [frame][bunny], holding local positions already converted through levelRect.
    /// </summary>
    Vector2[][] bunnyPositions;
    Vector2[] mousePositions;
    
    UnitPlayBack soldierPlayBack, archerPlayBack, farmerPlayBack, flagsPlayBack, carrotPlayBack, queenPlayBack, cowPlayBack;

    /// <summary>
    /// Time of the last playback frame, (n - 1) / 60 for n frames, so the derived frame index stays
    /// at most n - 1.
    /// </summary>
    float maxTime;

    [Header("Can be changed while playing back")] public float currentTime;
    [HideInInspector]
    public SpriteRenderer[] bunnySprites;
    [HideInInspector]
    public SpriteRenderer cursorSprite;
    [HideInInspector]
    public Slider slider;
    
    [HideInInspector]
    public static Rect levelRect; // coordinates of LEVEL-scene

    #region Loading playback
    /// <summary>
    /// Decodes the string, copies the bytes into levelToLoadOnStart and loads the playback scene.
    /// </summary>
    public static void PlayUncodedLevel(string uncodedLevelData) {
        byte[] playBack = StatisticsManager.Base64UrlDecode(uncodedLevelData);

        levelToLoadOnStart = new byte[playBack.Length];

        for (int i = 0; i < playBack.Length; i++) {
            levelToLoadOnStart[i] = playBack[i];
        }

        SceneManager.LoadScene("PlayBacker");
    }

    public void Start() {
        // Outside the editor, or when an instance already exists, the new object removes itself;
        // together with DontDestroyOnLoad this keeps one instance across scene loads.
        if (UnityEngine.Application.isEditor == false || instance != null) {
            Destroy(gameObject);
            return;
        }

        slider = GetComponentInChildren<Slider>();

        // The slider stays hidden until DoPlayBack first runs.
        if (slider) {
            slider.gameObject.SetActive(false);
            slider.onValueChanged.AddListener(SliderMoved);
        }

        transform.localPosition = Vector3.zero;

        instance = this;

        DontDestroyOnLoad(gameObject);
        
        // All bunny renderers are created up front and only toggled and moved afterwards.
        bunnySprites = new SpriteRenderer[maxNumberOfBunnies];

        for (int i = 0; i < bunnySprites.Length; i++) {
            bunnySprites[i] = new GameObject(i.ToString()).AddComponent<SpriteRenderer>();
            bunnySprites[i].enabled = false;
            bunnySprites[i].transform.SetParent(transform);
            bunnySprites[i].sprite = visuals.bunnySprite;
        }

        cursorSprite = new GameObject("cursor").AddComponent<SpriteRenderer>();
        cursorSprite.enabled = false;
        cursorSprite.transform.SetParent(transform);
        cursorSprite.sprite = visuals.cursor;
        
        // Starts playback right away when a recording was handed over through PlayUncodedLevel.
        if (levelToLoadOnStart != null) {
            StartCoroutine(StartPlayBack(new List<byte>(levelToLoadOnStart)));
        }
    }

    /// <summary>
    /// Until playback is built, pressing U replays the recording currently held by GameRecording.
    /// </summary>
    void LateUpdate () {
        if (cameraXPositions != null) {
            DoPlayBack();
        } else {
            if (Input.GetKeyDown(KeyCode.U)) {
                StartCoroutine(StartPlayBack(GameRecording.instance.recording.GetBytes()));
            }
        }
    }

    /// <summary>
    /// Loads the recorded level, then precomputes every per-frame array that DoPlayBack reads and
    /// removes live units from the loaded level.
    /// </summary>
    IEnumerator StartPlayBack(List<byte> playbackBytes) {
        GameRecording.Recording rec = new GameRecording.Recording(playbackBytes);

        string levelString = rec.levelName;

        // Trailing spaces are stripped from the stored name before the level lookup.
        while (levelString.Length != 0 && levelString[levelString.Length - 1] == ' ') {
            levelString = levelString.Remove(levelString.Length - 1, 1);
        }
        
        LevelManager.Level level = LevelManager.GetLevel(levelString);

        level.LoadLevel(false);

        playbackReady = false;
        
        // levelRect and the unit data are read only after these two end-of-frame waits following
        // LoadLevel.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        
        StringBuilder test = new StringBuilder(rec.levelName);
        test.Replace('_', ' ');

        for (int i = test.Length - 1; i >= 0; i--) {
            if (test[i] == ' ') {
                test.Remove(i, 1);
            } else {
                break;
            }
        }

        // Same duration and frame count as in UnitPlayBack, so all arrays share one frame index.
        float playBackTime = (float)rec.frames.Count / (float)rec.recordingsPerSecond;

        int numberOfPlayBackFrames = (int)(playBackTime * playBackFPS);

        levelRect = GameRecording.getCurrentLevelRect;
        

        mousePositions = new Vector2[numberOfPlayBackFrames];
        cameraXPositions = new float[numberOfPlayBackFrames];

        #region Soldiers
        soldierPlayBack = new UnitPlayBack(rec, GameRecording.CaptureDevice.CaptureType.Soldiers);
        #endregion
        #region Archers
        archerPlayBack = new UnitPlayBack(rec, GameRecording.CaptureDevice.CaptureType.Archers);
        #endregion
        #region Farmers
        farmerPlayBack = new UnitPlayBack(rec, GameRecording.CaptureDevice.CaptureType.Farmers);
        #endregion
        #region Flags
        flagsPlayBack = new UnitPlayBack(rec, GameRecording.CaptureDevice.CaptureType.Flags);
        #endregion
        #region Carrot
        carrotPlayBack = new UnitPlayBack(rec, GameRecording.CaptureDevice.CaptureType.Carrot);
        #endregion
        #region Queen
        queenPlayBack = new UnitPlayBack(rec, GameRecording.CaptureDevice.CaptureType.Queen);
        #endregion
        #region Cow
        cowPlayBack = new UnitPlayBack(rec, GameRecording.CaptureDevice.CaptureType.Cow);
        #endregion

        #region Bunnies
        bunnyPositions = new Vector2[numberOfPlayBackFrames][];

        for (int i = 0; i < numberOfPlayBackFrames; i++) {
            float currentTime = i / (float)playBackFPS;
            float currentFrameTime = currentTime * rec.recordingsPerSecond;

            GameRecording.Frame currentRecFrame = rec.frames[(int)currentFrameTime];
            GameRecording.Frame currentRecFrame2;

            if (((int)currentFrameTime + 1) < rec.frames.Count) {
                currentRecFrame2 = rec.frames[(int)currentFrameTime + 1];
            } else {
                currentRecFrame2 = currentRecFrame;
            }

            // Cursor and camera X are blended between neighbouring recorded frames the same way as
            // unit positions.
            mousePositions[i] = Vector2.Lerp(currentRecFrame.cameraPosition.GetMousePos(levelRect),
                currentRecFrame2.cameraPosition.GetMousePos(levelRect), currentFrameTime % 1);

            cameraXPositions[i] = Mathf.Lerp(
                currentRecFrame.cameraPosition.GetCameraXPosition(levelRect),
                currentRecFrame2.cameraPosition.GetCameraXPosition(levelRect),
                currentFrameTime % 1
            );

            // Bunny count follows the earlier frame; bunnies missing from the later frame keep
            // their earlier position instead of being blended.
            int numberOfBunnies = currentRecFrame.bunnies.bunnies.Length;

            bunnyPositions[i] = new Vector2[numberOfBunnies];
            
            for (int j = 0; j < numberOfBunnies; j++) {
                if (j < currentRecFrame2.bunnies.bunnies.Length) {
                    bunnyPositions[i][j] = Vector2.Lerp(
                        currentRecFrame.bunnies.bunnies[j].GetBunnyPos(levelRect),
                        currentRecFrame2.bunnies.bunnies[j].GetBunnyPos(levelRect),
                        currentFrameTime % 1
                    );
                } else {
                    bunnyPositions[i][j] = currentRecFrame.bunnies.bunnies[j].GetBunnyPos(levelRect);
                }
            }

            maxTime = i / (float)playBackFPS;
        }
        #endregion
        
        // Set false before playbackReady becomes true, and set again each frame in DoPlayBack.
        PlayerScript.inGame = false;

        playbackReady = true;

        // Live unit objects from the loaded level are destroyed so only the playback sprites
        // remain visible.
        if (SoldierAttackScript.instances != null) {
            for (int i = 0; i < SoldierAttackScript.instances.Count; i++) {
                if (SoldierAttackScript.instances[i] != null) {
                    Destroy(SoldierAttackScript.instances[i].gameObject);
                }
            }
        }

        if (ArcherAttackScript.instances != null) {
            for (int i = 0; i < ArcherAttackScript.instances.Count; i++) {
                if (ArcherAttackScript.instances[i] != null) {
                    Destroy(ArcherAttackScript.instances[i].gameObject);
                }
            }
        }

        if (CarrotPersonScript.instances != null) {
            for (int i = 0; i < CarrotPersonScript.instances.Count; i++) {
                if (CarrotPersonScript.instances[i] != null) {
                    Destroy(CarrotPersonScript.instances[i].gameObject);
                }
            }
        }

        if (EscortUnit.instances != null) {
            for (int i = 0; i < EscortUnit.instances.Count; i++) {
                if (EscortUnit.instances[i] != null) {
                    Destroy(EscortUnit.instances[i].gameObject);
                }
            }
        }

        if (CowControlScript.instances != null) {
            for (int i = 0; i < CowControlScript.instances.Count; i++) {
                if (CowControlScript.instances[i] != null) {
                    Destroy(CowControlScript.instances[i].gameObject);
                }
            }
        }
    }
    #endregion

    #region Play back
    /// <summary>
    /// Slider value from 0 to 1 maps linearly onto 0 to maxTime.
    /// </summary>
    void SliderMoved(float value) {
        currentTime = maxTime * value;
    }

    /// <summary>
    /// Advances playback time, picks the frame and positions the camera, bunnies, units and cursor
    /// for it.
    /// </summary>
    void DoPlayBack() {
        if (playbackReady == false) { return; }

        PlayerScript.inGame = false;

        if (CameraScript.instance) {
            CameraScript.instance.enabled = false;
        }

        // Live bunnies are cleared every frame while playback runs.
        if (BunnyManager.numberOfBunnies != 0) {
            BunnyManager.KillAll();
        }

        currentTime += Time.deltaTime * speedModifier;

        // With speedModifier 1 and 60 fps, currentTime grows by about 0.0167 s per frame and stops
        // at maxTime.
        currentTime = Mathf.Clamp(currentTime, 0, maxTime);

        if (slider) {
            slider.gameObject.SetActive(true);
            slider.value = currentTime / maxTime;
        }

        // Example: 2.5 s gives frame 150.
        int frame = (int)(currentTime * 60);

        CameraScript.instance.transform.SetX(cameraXPositions[frame]);

        Vector2[] bunnyFrames = bunnyPositions[frame];

        int i = 0;

        // Same pattern as UnitPlayBack.SetFrame: show and place one sprite per recorded bunny,
        // then hide the rest of the pool.
        for (; i < bunnyFrames.Length; i++) {
            bunnySprites[i].enabled = true;
            bunnySprites[i].transform.localPosition = bunnyFrames[i];
        }

        for (; i < bunnySprites.Length; i++) {
            bunnySprites[i].enabled = false;
        }

        #region Unit stuff
        soldierPlayBack.SetFrame(frame);
        archerPlayBack.SetFrame(frame);
        farmerPlayBack.SetFrame(frame);
        flagsPlayBack.SetFrame(frame);
        carrotPlayBack.SetFrame(frame);
        queenPlayBack.SetFrame(frame);
        cowPlayBack.SetFrame(frame);
        #endregion

        // The cursor uses the interpolated recorded mouse position for this frame.
        cursorSprite.enabled = true;
        cursorSprite.transform.SetXY(mousePositions[frame].x, mousePositions[frame].y);
    }

    #endregion
}
