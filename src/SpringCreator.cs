/*
 * Builds a spring's visible column under the arm from size + 1 stacked sprites, ending in the end
 * sprite, and sizes the ManualSpring's collider to the column height. It runs on Awake in play and
 * on each gizmo draw while selected in the editor.
 */
using UnityEngine;

public class SpringCreator : MonoBehaviour 
{
    public Sprite repeated;
    public Sprite end;

    [Range(0, 20)]
    public int size;

    public SpriteRenderer springRend;
    public SpriteRenderer arm;

    private void Awake()
    {
        if(Application.isPlaying)
        {
            UpdateSpring();
        }
    }

    public void UpdateSpring()
    {
        if (!arm)
        {
            Debug.LogError("Arm not set");
            return;
        }
        if(!springRend)
        {
            Debug.LogError("spring not set");
            return;
        }
        // Clearing old children first keeps repeated editor rebuilds from piling up copies.
        arm.transform.DestroyAllChildrenImmideate();
        var renderers = new SpriteRenderer[size + 1];
        var spring = GetComponentInChildren<ManualSpring>();
        var coll = spring.GetComponentInChildren<BoxCollider2D>();
        float repeatHeight = repeated.Height();
        Vector3 localPos = Vector3.zero;
        localPos.y += arm.sprite.bounds.max.y;
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i] = new GameObject(string.Empty).AddComponent<SpriteRenderer>();
            renderers[i].sprite = repeated;
            renderers[i].transform.SetParent(arm.transform, false);
            renderers[i].transform.localPosition = localPos;
            localPos.y += repeatHeight;
        }
        renderers[renderers.Length - 1].sprite = end;
        // Swaps the last repeat height for the end height: arm top 0.5, repeat 1, size 2 and end
        // 0.4 give 0.5 + 3 - 0.6 = 2.9.
        localPos.y -= repeatHeight - end.Height();
        coll.SetLocalBound1D(new Bound1D(-localPos.y, 0));
    }

    void OnDrawGizmosSelected()
    {
        if (!Application.isPlaying)
        {
            UpdateSpring();
        }
    }
}
