/*
 * Lays out its immediate child platforms left to right in sibling order, each starting where the
 * previous one ends, redoing this every frame in edit mode and adding movement blocks at both ends
 * of the row in play mode. CreateElevatorSpace cuts a gap by resizing, cloning and inserting an
 * empty platform; GetVisualCopy builds a stripped copy with network elevators.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlatformManager : MultiplayerCopyable {

    [HideInInspector]
    public BoxCollider2D leftBlock;
    [HideInInspector]
    public BoxCollider2D rightBlock;

    /// <summary>
    /// Queried again on every access; the sibling order of the result defines the layout order.
    /// </summary>
    PlatformAbstract[] platformAbstracts
    {
        get
        {
            return gameObject.GetComponentInImmediateChildren<PlatformAbstract>();
        }
    }

    public static PlatformAbstract EmptySpacePlatform()
    {
        PlatformAbstract platformAbstract = new GameObject("EmptySpacePlatform").AddComponent<PlatformAbstract>();
        return platformAbstract;
    }
    public void CreateElevatorSpace(Bound1D bound)
    {
       
        // Works in local x; only the first platform whose span intersects the bound is changed,
        // because of the break below.
        bound = bound.FromWorldSpace(transform);
        PlatformAbstract[] A = platformAbstracts;
        float xpos = 0;
        for (int i = 0; i < A.Length; i++)
        {
            Bound1D platformBound = new Bound1D(xpos, xpos + A[i].width);
            if (bound.Intersects(platformBound))
            {
                // The platform's children wait in a holder so the clone made below copies none of
                // them; they move back before the holder is destroyed.
                GameObject holder = new GameObject("TempParent");
                A[i].transform.SetChildrenParent(holder.transform);
                PlatformAbstract space = EmptySpacePlatform();
                space.transform.SetParent(transform);
                int index = A[i].transform.GetSiblingIndex();
                bool boundMinStickingOut = bound.min < platformBound.min;
                bool boundMaxStickingOut = bound.max > platformBound.max;
                // Bound inside the platform: platform 0..10 and bound 3..5 give a left clone of
                // width 3, a gap of 2 and the original shrunk to 5.
                if (!boundMinStickingOut && !boundMaxStickingOut)
                {
                    PlatformAbstract newhbg = Instantiate(A[i].gameObject, transform).GetComponent<PlatformAbstract>();
                    newhbg.transform.SetSiblingIndex(index);
                    newhbg.width = bound.min - platformBound.min;

                    space.transform.SetSiblingIndex(index+1);
                    space.width = bound.width;

                    A[i].width = platformBound.max - bound.max;
                }
                else if(boundMinStickingOut)
                {
                    space.transform.SetSiblingIndex(index);
                    space.width = bound.width;

                    float left = Mathf.Max(0, platformBound.max - bound.max);
                    // The gap is inserted before this platform, so the whole row is shifted left
                    // by how far the bound sticks out on the left, so the gap lines up with it.
                    transform.SetX(transform.position.x - (platformBound.min - bound.min));
                    A[i].width = left;
                }
                else if(boundMaxStickingOut)
                {
                    space.transform.SetSiblingIndex(index + 1);
                    space.width = bound.width;

                    A[i].width = bound.min - platformBound.min;
                }
                holder.transform.SetChildrenParent(A[i].transform);
                DestroyImmediate(holder);
                break;
            }
            xpos += A[i].width;
        }

        UpdatePlatformPositions();
    }

    public override void Start()
    {
        base.Start();
        if (Application.isPlaying)
        {
            leftBlock = AiHelper.GetMovementBlock();
            rightBlock = AiHelper.GetMovementBlock();

            leftBlock.transform.SetParent(transform);
            rightBlock.transform.SetParent(transform);
        }
        UpdatePlatformPositions();
    }

    void Update() {
        if (Application.isPlaying == false)
            UpdatePlatformPositions();
    }
	/// <summary>
	/// Passes each platform its start x, the running sum of earlier widths, plus its neighbours;
	/// widths 3, 2, 5 give starts 0, 3, 5 and the right block at 10.
	/// </summary>
	void UpdatePlatformPositions () {
        PlatformAbstract[] A = platformAbstracts;
        float xpos = 0;
        for (int i = 0; i < A.Length; i++)
        {
            PlatformAbstract before = A[i];
            PlatformAbstract left = null;
            PlatformAbstract right = null;

            if (i != 0)
                left = A[i - 1];
            if (i < A.Length - 1)
                right = A[i + 1];
            before.UpdatePlatform(xpos, left, right);

            xpos += before.width;
        }

        // The blocks are only created in play-mode Start, so in edit mode this is skipped.
        if (leftBlock && rightBlock)
        {
            leftBlock.transform.SetLocalXY(new Vector2(0, 0));
            rightBlock.transform.SetLocalXY(new Vector2(xpos, 0));
        }
    }

    public override GameObject GetVisualCopy()
    {
        GameObject gameObject = Instantiate(this.gameObject);
        GameObject.Destroy(gameObject.GetComponent<PlatformManager>());
        // Elevators in the copy and the original are paired by index, relying on the clone keeping
        // the same hierarchy order; each copied elevator gets a NetworkElevator based on its
        // original.
        ElevatorPlatform[] shst = gameObject.GetComponentsInChildren<ElevatorPlatform>();
        ElevatorPlatform[] thst = GetComponentsInChildren<ElevatorPlatform>();
        for (int i = 0; i < thst.Length; i++)
            shst[i].gameObject.AddComponent<ElevatorPlatform.NetworkElevator>().BaseOn(thst[i]);
        PlatformAbstract[] p = gameObject.GetComponentsInChildren<PlatformAbstract>();
        for (int i = 0; i < p.Length; i++)
            Destroy(p[i]);
        return gameObject;
    }
    public override bool ShouldBeCopied()
    {
        return true;
    }
}
