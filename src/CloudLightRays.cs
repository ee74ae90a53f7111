/*
 * Fills the camera width with drifting light rays. Awake builds one child SpriteRenderer per ray,
 * each rotated by dropAngle, placed at zPos, tinted col, and given a random sprite. Each LightRay
 * struct keeps its own timing and path. Reset picks a size, a lifetime, a start above the top of
 * the camera view and a drift end point. Every frame, Update fades the ray by animCurve over the
 * fraction of its lifetime that has passed and slides it along x, then resets it once that
 * lifetime ends.
 */
using UnityEngine;

public class CloudLightRays : MonoBehaviour {
    public const float zPos = -4;
    public float dropAngle = 20;
    public static Sprite[] lightRayTypes;

    public float averageWidth = 5;
    public float randomWidth = 1;
    public float averageHeight = 6;
    public float randomHeight = 2;
    public float avgLife = 2;
    public float randomLife = 2;
    public float avgMovementSpeed = 2;
    public float randomMovementSpeed = 1;


    [Range(0.001f, 0.25f)]
    public float raysPerUnit = 0.02f;

    public Color col = Color.yellow;
    public float shadowMovementSpeed;

    public AnimationCurve animCurve;
    LightRay[] lightRays;

    void Awake() {
        lightRayTypes = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSunRaySprites();
        
        // With a camera width of 100 and the default 0.02 this makes 2 rays. A small width or
        // raysPerUnit can round to 0 rays.
        int n = Mathf.RoundToInt(CameraScript.width * raysPerUnit);
        lightRays = new LightRay[n];
        for (int i = 0; i < lightRays.Length; i++) {
            SpriteRenderer newRay = new GameObject(string.Empty).AddComponent<SpriteRenderer>();
            newRay.transform.SetParent(transform);
            newRay.transform.SetLocalZRot(dropAngle);
            newRay.transform.SetZ(zPos);
            newRay.color = col;
            newRay.sprite = lightRayTypes[Random.Range(0, lightRayTypes.Length)];
            lightRays[i] = new LightRay(newRay, this);
        }
    }

    void Start() {
        for (int i = 0; i < lightRays.Length; i++) {
            // The array element is changed in place; copying the struct to a local first would
            // throw away Reset's new values.
            lightRays[i].Reset();
        }
    }

    public void Update() {
        for (int i = 0; i < lightRays.Length; i++) {
            // As in Start, indexing the array keeps each ray's state; a foreach copy would lose
            // it.
            lightRays[i].Update();
        }
    }

    public struct LightRay {
        public SpriteRenderer lightRay;
        public CloudLightRays sourceLightRays;
        public float length;
        public float startTime;
        public float startX;
        public float endX;

        /// <summary>
        /// C# requires every struct field to be assigned before an instance method such as Reset
        /// can be called, which is why they are zeroed first.
        /// </summary>
        public LightRay(SpriteRenderer lightRay, CloudLightRays sourceLightRays) {
            this.lightRay = lightRay;
            this.sourceLightRays = sourceLightRays;
            length = 0;
            startTime = 0;
            startX = 0;
            endX = 0;
            Reset();
            startTime  = Time.time - Random.Range(0, length);
        }

        public void Reset() {
            float width = sourceLightRays.averageWidth + Random.Range(-sourceLightRays.randomWidth, sourceLightRays.randomWidth);
            lightRay.transform.SetXScale(width);
            startTime = Time.time;
            length = sourceLightRays.avgLife + Random.Range(-sourceLightRays.randomLife, sourceLightRays.randomLife);
            lightRay.SetLocalSize(new Vector2(width, sourceLightRays.averageHeight + Random.Range(-sourceLightRays.randomHeight, sourceLightRays.randomHeight)));
            // The y value is the camera's top bound plus sin(dropAngle)*width; with 20° and width
            // 5 that is about 1.71 units above the top.
            Vector2 pos = new Vector2(CameraScript.levelBound.RandomPoint(), OrthoSize.verticleCamSize.max + Mathf.Sin(sourceLightRays.dropAngle*Mathf.Deg2Rad)*width);
            lightRay.transform.SetXY(pos);
            startX = pos.x;
            // The drift distance is lifetime times speed, so a 2-second life at speed 2 ends 4
            // units to the right of startX.
            endX = startX + length * (sourceLightRays.avgMovementSpeed + Random.Range(-sourceLightRays.randomMovementSpeed, sourceLightRays.randomMovementSpeed));
        }

        public void Update() {
            // This is 0 at spawn and 1 at the end of the life; animCurve is sampled on that scale,
            // and Lerp stops x at endX.
            float timeAlive = (Time.time - startTime) / length;
            float alpha = sourceLightRays.animCurve.Evaluate(timeAlive);
            lightRay.SetAlpha(alpha);
            lightRay.transform.SetX(Mathf.Lerp(startX, endX, timeAlive));
            if (timeAlive > 1)
                Reset();
        }
    }

}
