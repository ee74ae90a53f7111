/*
 * Keeps a static list of every started copyable, added in Start and removed in OnDestroy. It
 * provides overridable defaults for background copies: not copied, copied by a full Instantiate,
 * parent found above the object, and copy parent taken from the last recorded copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerCopyable : MonoBehaviour
{
    public static List<MultiplayerCopyable> instances;

    [HideInInspector]
    public GameObject lastVisualCopyMade;

	// Use this for initialization
	public virtual void Start ()
    {
        if (instances == null)
            instances = new List<MultiplayerCopyable>();
        instances.Add(this);
	}

    public virtual void OnDestroy()
    {
        if (instances != null)
            instances.Remove(this);
    }

    public virtual void OnPreNewBGConstruction()
    {
        lastVisualCopyMade = null;
    }

    public virtual bool ShouldBeCopied() { return false; }
    public virtual GameObject GetVisualCopy() { return Instantiate(this.gameObject); }
    /// <summary>
    /// The search starts at the parent, so this object's own component is never returned.
    /// </summary>
    public virtual MultiplayerCopyable CopyableParent() { if (transform.parent == null) return null; return transform.parent.GetComponentInParent<MultiplayerCopyable>(); }
    public virtual Transform VisualCopyParent() { if (lastVisualCopyMade == null) return null; return lastVisualCopyMade.transform; }
}
