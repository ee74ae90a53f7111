/*
 * Plays one clip on a throwaway object that survives scene loads and destroys itself once its
 * AudioSource is no longer playing.
 */
using UnityEngine;


public class DestroyOnPlayStop : MonoBehaviour
{
    public AudioSource source;

    static public void PlayClip(AudioClip clip, float volume = 1)
    {
        GameObject obj = new GameObject("");
        DestroyOnPlayStop controller = obj.AddComponent<DestroyOnPlayStop>();
        // Awake already ran inside AddComponent, so source exists here; Play waits for Start.
        controller.source.clip = clip;
        controller.source.volume = volume;
    }

    void Awake()
    {
        //https://docs.unity3d.com/ScriptReference/Object.DontDestroyOnLoad.html
        DontDestroyOnLoad(this.gameObject);

        source = gameObject.AddComponent<AudioSource>();
    }

    void Start()
    {
        source.Play();
    }

    void Update()
    {
        if (!source.isPlaying)
        {
            Destroy(this.gameObject);
        }
    }
}
