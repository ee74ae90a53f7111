using Game.AI;
using UnityEngine;

public class ObjectiveBunnyChest : MonoBehaviour
{
    public BadgePerson.EndScreenSettings endScreenSettings;

    public float triggerRadius = 5;

    public Rect localDetectionRect = new Rect(-2, 0, 4, 2);

    void Start()
    {
    }

    void Update()
    {
        Rect localRect = localDetectionRect.TransformToWorld(transform);

        if (ObjectiveBunny.instances == null)
            return;

        if (ObjectiveBunny.instances.Count == 0 )
        {
            PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.ObjectiveBunnyKilled);

            Debug.Log("Ended");

            enabled = false;
            return;
        }

        foreach (ObjectiveBunny ob in ObjectiveBunny.instances)
        {
            Vector2 pos = ob.transform.position;

            if (localRect.Contains(pos))
            {
                PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.ObjectiveBunnyReached);
                BadgePerson.pointOfInterest = transform.position.x;
                BadgePerson.timePreVictory = endScreenSettings.timePreVictory;
                BadgePerson.timePreSlowMo = endScreenSettings.timePreSlowMo;
                enabled = false;
                return;
            }
        }
    }
#if UNITY_EDITOR

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Rect localRect = localDetectionRect.TransformToWorld(transform);
        localRect.DrawGizmos();
    }
#endif
}
