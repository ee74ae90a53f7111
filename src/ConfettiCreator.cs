/*
 * Fires periodic confetti bursts on the end screen for a limited time. Start lazily builds the
 * particle handler and explosion animation from resource prefabs, and turns lastsFor from a
 * duration into an absolute unscaled deadline. Update pushes the tuning fields into the BashMesh
 * each frame. Every timeBetweenConffetti seconds it also shoots confetti at a random point in the
 * upper half of the end-screen camera's view, plays a numbered fireworks sound and plays the
 * explosion. The static Shoot triggers a one-off burst at a normalized view position through the
 * registered instance.
 */
using Game.Audio;
using Game.STATICS;
using UnityEngine;

public class ConfettiCreator : MonoBehaviour
{
    public int conffettiPerFire = 20;
    public float timeBetweenConffetti = .2f;
    public float extents = .125f; 
    public float zPos = -35;
    public float explosionRandomness = 12;

    public static ConfettiCreator instance;

    public Vector3 grav;

    public float lastsFor = 6f;

    public Texture colorPallet;

    private float timeForNextFire;
    [HideInInspector]
    public BashMesh bashMesh;
    private OneTimeAnimation conffettiExplosion;

    private int fireWorkIndex;

    private void Awake()
    {
        instance = this;
        fireWorkIndex = 0;
    }
    private void Start()
    {
        timeForNextFire = Time.unscaledTime;
        IntializeBashMesh();
        // After this line lastsFor is a deadline. With the default 6 and Start at time 10, bursts
        // stop and the component is destroyed once unscaled time passes 16.
        lastsFor += Time.unscaledTime;
    }

    public void IntializeBashMesh()
    {
        // Returns early so calls from both Start and the static Shoot build the handler only once.
        if(bashMesh != null) { return; }

        conffettiExplosion = RESOURCE_PREFAB_CONSTANT_PATHS.GetConfettiExplosion().GetComponent<OneTimeAnimation>();
        conffettiExplosion.transform.SetParent(transform);
        conffettiExplosion.gameObject.layer = LayerMasks.layerIndexOfUI;
        conffettiExplosion.transform.SetZ(zPos - 1);

        bashMesh = RESOURCE_PREFAB_CONSTANT_PATHS.GetConfettiHandler().GetComponent<BashMesh>();
        bashMesh.transform.SetParent(transform);
        // GetComponentsInChildren includes the root itself, so the root and every child are moved
        // to the UI layer.
        Transform[] cList = bashMesh.GetComponentsInChildren<Transform>();
        foreach (Transform t in cList)
        {
            t.gameObject.layer = LayerMasks.layerIndexOfUI;
        }

        if(colorPallet != null)
        {
            bashMesh.meshTexture = colorPallet;
        }
    }
    private void Update()
    {
        for (int i = 0; i < bashMesh.particals.Length; i++)
        {
            bashMesh.particals[i].zPos = zPos;
        }

        if(lastsFor < Time.unscaledTime)
        {
            Destroy(this);
            return;
        }
        bashMesh.extents = extents;
        bashMesh.explosionRandomness = explosionRandomness;
        bashMesh.grav = grav; 

        if (timeForNextFire < Time.unscaledTime)
        {
            timeForNextFire = Time.unscaledTime + timeBetweenConffetti;
            Rect camRect = EndScreenCamera.camera.WorldRect();

            // Y ranges from the view's center to its top, which keeps bursts in the upper half.
            Vector3 worldPos = new Vector2(Random.Range(camRect.xMin, camRect.xMax), Random.Range(camRect.center.y, camRect.yMax));
            EndScreenAudio.PlayFireworksSound(fireWorkIndex);
            bashMesh.Shoot(worldPos, Vector3.zero, conffettiPerFire);
            conffettiExplosion.transform.SetXY(worldPos);
            conffettiExplosion.transform.eulerAngles = new Vector3(0, 0, Random.value * 360);
            conffettiExplosion.Play();

            fireWorkIndex++;
        }
    }

    public static void Shoot(Vector2 normPos, Vector2 vec, int numOfConffeti)
    {
        instance.IntializeBashMesh();
        Rect camRect = EndScreenCamera.camera.WorldRect();

        Vector2 worldPos = camRect.GetPointFromNorm(normPos);
        instance.bashMesh.Shoot(worldPos, vec, numOfConffeti);
        instance.conffettiExplosion.transform.SetXY(worldPos);
        instance.conffettiExplosion.transform.eulerAngles = new Vector3(0, 0, Random.value * 360);
        instance.conffettiExplosion.Play();
    }
}
