/*
 * Plays a burst of bunny sprites thrown up from a point. The static factory creates a host object.
 * Its Start spawns numOfBunnies sprite objects, each with a randomized launch velocity, start
 * offset and spin, and places a spawn animation at each. Update then applies gravity to each
 * sprite, moves and rotates it, and drops entries whose objects were destroyed on their timer. It
 * destroys the host once none remain.
 */
using UnityEngine;




using System.Collections.Generic;



using Game;

using Game.AI;







public class BunnySpawnAnim : MonoBehaviour
{
    const float aclDueToGravity = -9.8f;

    /// <summary>
    /// Base launch velocity; randVec and randStartPos give the plus-or-minus range added per bunny
    /// to velocity and start position.
    /// </summary>
    public static Vector2 launchVel = new Vector2(0, 30);

    public static Vector2 randVec = new Vector2(3, 5);

    public static Vector2 randStartPos = new Vector2(3, 0.5f);



    public static int numOfBunnies = 25;



    public List<LaunchStructure> launchStructures;



    public class LaunchStructure
    {
        public SpriteRenderer spriteRend;



        public Vector2 vel;

        public Vector3 rotVel;
    }



    public static void CreateBunnySpawnAnim(Vector3 pos)
    {
        new GameObject(string.Empty).AddComponent<BunnySpawnAnim>().transform.position = pos;
    }



    void Start()
    {
        launchStructures = new List<LaunchStructure>();



        // Initialized here because GetSpriteFor is called below for every bunny.
        SpriteManager.Intialize();



        for (int i = 0; i < numOfBunnies; i++)
        {
            Vector2 curLaunchVel = launchVel;
            curLaunchVel.x += Random.Range(-randVec.x, randVec.x);
            curLaunchVel.y += Random.Range(-randVec.y, randVec.y);



            Vector3 startPos = transform.position + new Vector3(Random.Range(-randStartPos.x, randStartPos.x),
                                                                Random.Range(-randStartPos.y, randStartPos.y));



            SpriteRenderer rend = new GameObject(string.Empty).AddComponent<SpriteRenderer>();
            rend.transform.position = startPos;



            OneTimeAnimation anim = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBunnySpawnAnimation().GetComponent<OneTimeAnimation>();
            anim.transform.position = startPos + Vector3.back * .01f;



            // Time to reach the top of the arc, so each sprite disappears at its peak: a vertical
            // speed of 30 gives 30/9.8, about 3.06 s, and the 25 to 35 range gives about 2.55 to
            // 3.57 s.
            float time = curLaunchVel.y / Mathf.Abs(aclDueToGravity);



            Destroy(rend.gameObject, time);



            rend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Grown, BunnyManager.GetRandomRace(), 3);



            rend.flipX = curLaunchVel.x > 0;



            LaunchStructure structure = new LaunchStructure();



            structure.spriteRend = rend;



            structure.vel = curLaunchVel;

            structure.rotVel = new Vector3(0, 0, Random.Range(-180.0f, 180.0f));



            launchStructures.Add(structure);
        }
    }
    void Update()
    {
        // Walks backwards so RemoveAt doesn't skip the next entry; destroyed renderers compare as
        // false.
        for (int i = launchStructures.Count - 1; i >= 0; i--)
        {
            if (!launchStructures[i].spriteRend)
            {
                launchStructures.RemoveAt(i);

                continue;
            }



            launchStructures[i].vel += new Vector2(0, aclDueToGravity) * Time.deltaTime;



            launchStructures[i].spriteRend.transform.position += (Vector3)launchStructures[i].vel * Time.deltaTime;



            launchStructures[i].spriteRend.transform.localEulerAngles += launchStructures[i].rotVel * Time.deltaTime;
        }



        if (launchStructures.Count == 0)
            Destroy(gameObject);
    }
}
