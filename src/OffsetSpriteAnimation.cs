using UnityEngine;
using Game.Animation;

public class OffsetSpriteAnimation : MonoBehaviour
{
    public float offsetMag = 0.2f;
    // Start is called before the first frame update
    void Start()
    {
        SpriteAnimation[] anims = GetComponentsInChildren<SpriteAnimation>();
        foreach(SpriteAnimation anim in anims)
            anim.standing.speed+=Random.Range(-offsetMag, offsetMag);
    }

}
