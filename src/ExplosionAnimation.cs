/*
 * Plays a shader explosion by raising two material values. _Far grows at once, _Near grows after
 * nearDelay, and when _Near passes _Far the object resets (autoLoop) or is destroyed.
 * CreateExplosion takes an instance from the resource getter, places and scales it, resets it and
 * activates it.
 */
using UnityEngine;

public class ExplosionAnimation : MonoBehaviour
{
    private MeshRenderer meshRend;

    private Material mat;

    public bool autoLoop;

    public static void CreateExplosion(Vector2 pos, float scaleMulti = 1f)
    {
        var bomb = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCatapultExplosion().GetComponent<ExplosionAnimation>();

        bomb.transform.SetXY(pos);

        bomb.transform.localScale *= scaleMulti;

        bomb.Reset();

        bomb.gameObject.SetActive(true);
    }

    private void Awake()
    {
        meshRend = GetComponent<MeshRenderer>();

        // Unity's material property returns this renderer's own instance, so the values set here
        // don't change other explosions.
        mat = meshRend.material;

        transform.SetZ(explosionZ);

        Reset();
    }

    public const float explosionZ = -5;

    private void OnEnable()
    {
        Reset();
    }

    private float startTime;

    public void Reset()
    {
        startTime = Time.time;

        mat.SetFloat("_Near", 0);

        mat.SetFloat("_Far", 0);

    }

    public float nearDelay = .3f;

    public float nearSpeed = 1.4f;

    public float farSpeed = .7f;

    // Update is called once per frame
    void Update ()
    {
        float time = Time.time - startTime;

        float far = time * farSpeed;


        mat.SetFloat("_Far", far);


        if (time > nearDelay)
        {
            time -= nearDelay;


            float near = time * nearSpeed;

            mat.SetFloat("_Near", near);


            // With the defaults, 1.4·(t - 0.3) > 0.7·t first holds after t = 0.6 s, ending the
            // explosion.
            if (near > far)
            {
                if (autoLoop)
                {
                    Reset();
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
