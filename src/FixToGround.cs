using UnityEngine;

public class FixToGround : MonoBehaviour
{
    void LateUpdate()
    {
        // Runs in LateUpdate so it overrides any vertical movement made this frame.
        transform.SetY(-4.422376f);
    }
}
