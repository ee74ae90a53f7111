using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
 /// <summary>
 /// Box selection of several flags: while held it gathers every DropScript inside the rectangle
 /// between the click point and the mouse, and mirrors pick up and drop across them.
 /// </summary>
 public class MultipleFlagSelection : Button {
    public static MultipleFlagSelection instance;
    public static bool held = false;
    //wont be present at start, just set it at awake or start when not null, but it should be null infact
    [HideInInspector]
    public List<DropScript> dropScripts;
    public SpriteRenderer selectionRenderer;
    Vector2 clickPos;

    /// <summary>
    /// Only loads the manager when no instance exists yet, so calling it from every level's Awake
    /// does not create duplicates.
    /// </summary>
    public static void Intialize()
    {
        if (instance)
        {
            return;
        }
        Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMultipleFlagSelectionManger();
    }

    public static void SelectFlags(List<DropScript> dropScripts)
    {
        if (!instance)
        {
            return;
        }
        // Existing flags lose their hover highlight before the list is replaced, otherwise they
        // would stay highlighted.
        instance.ReleaseDropScripts();
        instance.dropScripts = dropScripts;
    }

    public override void Awake()
    {
        base.Awake();
        instance = this;
        DropScript.AddDropEvent(DropscriptEvent);
    }

    // Update is called once per frame
    // not an update function due to camera moving, mousePosition won't update
    //if mouse doesn't move, camera moves
   public void LateUpdate () {
        // While held the selection is rebuilt every frame, so flags that leave the box lose their
        // highlight.
        if (held)
        {
            ReleaseDropScripts();
            dropScripts=GetFlags(clickPos, UnitControl.mousePos); 
            if (selectionRenderer)
            {
                selectionRenderer.enabled = true;
                // Rect min and max are assigned directly, so a drag up or to the left gives a rect
                // with negative size; SetByRect receives it as is.
                var newBounds = new Rect();
                newBounds.min = UnitControl.mousePos;
                newBounds.max = clickPos;
                selectionRenderer.SetByRect(newBounds);
            }
        }
        else
        {
            // Clicking a GUI button that is not one of the boxed flags drops the whole selection.
            if (OtherSelected())
            {
                ReleaseDropScripts();
            }
                
            if (dropScripts!=null)
            {
                foreach (var dropScript in dropScripts)
                {
                    dropScript.MouseOver(true);
                }
            }
           
            // selectionRenderer is null-checked here as above.
            if (selectionRenderer)
            {
                selectionRenderer.enabled = false;
            }
            transform.SetZ(-9.79f);
        }

    }

    /// <summary>
    /// True only when some GUI button is selected and it is not in dropScripts; false when nothing
    /// is selected or there is no list.
    /// </summary>
    public bool OtherSelected()
    {
        var selected = UnitControl.GUISelected;
        if (selected != null && dropScripts != null)
        {
            for (int i = 0; i < dropScripts.Count; i++)
            {
                if (dropScripts[i]==selected)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    public void ReleaseDropScripts()
    {
        if (dropScripts == null)
        {
            return;
        }
        foreach (var script in dropScripts)
        {
            script.MouseOver(false);
        }
        dropScripts = null;
    }

    /// <summary>
        /// Called by the DropScript class, as to sync up one flag to the other.
        /// We mirror all picking up and dropping with this class, even though we don't drop the flag
        /// and don't care about unPickUpingthe flag.
        /// Looping from end to start for removing the null references works because
        /// the lesser items are still in their arrays after removal.  
        /// </summary>
        /// <param name="dropScript"></param>
        public void DropscriptEvent(DropScript dropScript)
    {
        if (dropScripts== null)
        {
            return;
        }
        //if its not in the big selection, we don't want anything syncs with it
        var check=dropScripts.IndexOf(dropScript);
        // Only flags inside the current selection propagate; events from other flags are ignored.
        if (check>=0)
        {
            //loop for removing null references,unnecessary to run except when first time.
            for (int i = dropScripts.Count-1; i >= 0 ; i--)
            {
                var outerClickDropScript=dropScripts[i];
                if (outerClickDropScript == dropScript)
                {
                    continue;
                }
                if (outerClickDropScript==null)
                {
                    dropScripts.RemoveAt(i);continue;
                }
               
                    // Other flags are held while the source flag is not dropping and released when
                    // it drops.
                    outerClickDropScript.ArtificalHold(!dropScript.dropping);
               
            }
        }
    }
    public override void Clicked()
    {
        base.Clicked();
        // The drag anchor is taken from the press position; LateUpdate uses it until UnSelected
        // clears held.
        clickPos = UnitControl.mousePos;
        held = true;
        // Raised toward the camera while dragging; LateUpdate puts it back at -9.79 once released.
        transform.SetZ(-6);
    }

    public override void UnSelected()
    {
        // Unity's overloaded null check: the component may already be destroyed when control
        // releases it.
        if (this == null)
        {
            return;
        }
        base.UnSelected();
        held = false;
    }

    public static List<DropScript> GetFlags(Vector2 fromPoint, Vector2 toPoint)
    {
        var list = new List<DropScript>();
        // Only colliders on the DROPSCRIPT layer are tested; colliders on that layer without a
        // DropScript are skipped.
        var colliders =Physics2D.OverlapAreaAll(fromPoint, toPoint, SpriteLayer.DROPSCRIPT);
        foreach (var collider in colliders)
        {
            var dropScript = collider.GetComponent<DropScript>();
            if (dropScript)
            {
                list.Add(dropScript);
            }
        }
        return list;
    }

    public void OnDrawGizmosSelected()
    {
        var newBounds = new Rect();
        newBounds.min = UnitControl.mousePos;
        newBounds.max = clickPos;

        Gizmos.DrawWireCube(newBounds.center,newBounds.size);
    }

    /// <summary>
    /// Keeps UnitControl from changing this object's Z, because this class sets Z itself.
    /// </summary>
    public override bool CustomZControl()
    {
        return true;
    }
}
