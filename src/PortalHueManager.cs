/*
 * Keeps a ring of 100 fading hue sprites created on first use. CreateHue builds the manager if
 * needed, then moves the next hue in the ring to the given x and restarts it. Each hue fades from
 * full alpha to zero over one second and switches itself off, and the 101st spawn reuses the
 * first.
 */
using UnityEngine;





public class PortalHueManager : MonoBehaviour
{
	public class PortalHue : MonoBehaviour
	{
		[HideInInspector]
		public SpriteRenderer spriteRend;



		float alpha;



		void Awake ()
		{
			spriteRend = GetComponent<SpriteRenderer> ();
		}



		void Update()
		{
			alpha -= Time.deltaTime;



			spriteRend.SetAlpha(alpha);



			if (alpha <= 0)
				gameObject.SetActive(false);
		}



		public void Reset()
		{
			alpha = 1;



			gameObject.SetActive(true);
		}
	}



    public static PortalHueManager instance;



    const int maxNumberOfHues = 100;



    PortalHue[] portalHues;



    int nextHueIndex;



    public static void CreateHue(float xPos)
    {
        // AddComponent runs Awake at once on the new active object, which sets instance before the
        // check below.
        if (!instance)
            new GameObject("portalHueManager").AddComponent<PortalHueManager>();



        if (instance)
            instance.SpawnHueAt(xPos);
    }



	void Awake ()
    {
        instance = this;

        Debug.Log(instance);



        portalHues = new PortalHue[maxNumberOfHues];



        for (int i = 0; i < portalHues.Length; i++)
        {
            portalHues[i] = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalHue().AddComponent<PortalHue>();
            portalHues[i].transform.SetParent(transform);



			float yPos = 5;



            // Height is fixed when the pool is built: the local player's portal spawn height, or 5
            // when there is no local player.
            if (NetworkingPlayer.localPlayer != null)
                yPos = NetworkingPlayer.localPlayer.portalInfo.spawnYPosition;



            portalHues[i].transform.SetY(yPos);
        }
	}



    void SpawnHueAt(float xPos)
    {
        portalHues [nextHueIndex].transform.SetX (xPos);



        portalHues [nextHueIndex].Reset();



        nextHueIndex++;

        if (portalHues.Length <= nextHueIndex)
            nextHueIndex = 0;
    }
}
