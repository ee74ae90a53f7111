/*
 * Shows cinematic letterbox bars. CutoffFor keeps a shared deadline and a transition time, and
 * Update eases every direct child's vertical scale toward maxScale while the deadline is ahead, or
 * back to 0 otherwise.
 */
using UnityEngine;

public class ActionCutoff : MonoBehaviour
{
    public const float maxScale = 2.5f;

    public static ActionCutoff instance;
    public static float cutOffTill;
    public static float time = 1;
    public static bool cuttingOff
    {
        get
        {
            return cutOffTill > Time.time;
        }
    }
    public static void CutoffFor(float seconds, float time = 1)
    {
        var newTill = Time.time + seconds;

        ActionCutoff.time = time;
        // The deadline only moves later, so a shorter call never cuts an active cutoff short, but
        // the transition time is always replaced by the latest call.
        if(newTill > cutOffTill)
        {
            cutOffTill = newTill;
        }
        

        if(!instance)
        {
            Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetActionCutoff();
        }
    }


    Vector3 scale;

    void Awake()
    {
        instance = this;

        var baseScale = 1250;

        scale = new Vector3(baseScale, 0, 1);
    }


    void Update()
    {
        var showcutsytle = cuttingOff;
        
        if(showcutsytle)
        {
            // This is re-armed every frame while cutting off, so the bottom UI stays hidden until
            // about 0.2 s after the cutoff ends.
            BottomUI.HideUIFor(0.2f);
        }

        // The rate maxScale / time makes a full open or close take `time` seconds: with time = 0.5
        // the scale moves 5 units per second and covers 0 to 2.5 in 0.5 s.
        scale.y = Mathf.MoveTowards(scale.y, showcutsytle ? maxScale : 0, Time.deltaTime * (maxScale / time));
        foreach(Transform t in transform)
        {
            t.localScale = scale;
        }
    }
}
