using UnityEngine;

public class BunnyRepeler : MonoBehaviour 
{
    /// <summary>
    /// Pushes bunnies' hops away from xPos (a repulsing JumpAttractor) for howLongToLast seconds.
    /// </summary>
    public static void CreateBunnyRepeler(float xPos, float howLongToLast = 10f)
    {
        Game.AI.JumpAttractor repeler = new GameObject("BunnyRepeler").AddComponent<Game.AI.JumpAttractor>();
        repeler.transform.position = new Vector3(xPos, 0, 0);
        repeler.xPos = xPos;
        repeler.repulse = true;
        Destroy(repeler.gameObject, howLongToLast);
    }
}
