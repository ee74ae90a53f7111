/*
 * Paralax variant that stores the level centre at Start and, on each update, moves itself ten
 * times by the gap between the camera's x plus xOffset and that point's x in BGPlayerVisualizer's
 * local background space.
 */
using UnityEngine;

public class CenteredParalax : Paralax
{
    public const float xOffset = 5;
    [HideInInspector]
    public float levelCenter = 0;

    public override void Start()
    {
        levelCenter = CameraScript.levelBound.center;
    }

    public override void UpdateParalax()
    {
        if (CameraScript.instance)
        {
            for (int i = 0; i < 10; i++)
            {
                float cameraX = CameraScript.instance.transform.position.x+xOffset;
                Vector3 localPos = BGPlayerVisualizer.InLocalBGSpace(new Vector2(cameraX, 0));
                float dif = cameraX - localPos.x;
                transform.position += Vector3.right * dif;
            }
        }
    }
}
