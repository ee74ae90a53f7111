using UnityEngine;


/// <summary>
/// Used as an example on multiplayer copyables
/// 
/// Creates a copy of a game object, sets it to bg
/// </summary>
public class CopyToBG : MultiplayerCopyable
{
    public override GameObject GetVisualCopy()
    {
        // The source is disabled before cloning, so the copy starts inactive and is only enabled
        // after its position and rotation are set. The source is enabled again afterwards.
        base.gameObject.SetActive(false);
        GameObject newObj = Instantiate(this.gameObject) as GameObject;
        newObj.transform.position = this.transform.position;
        newObj.transform.eulerAngles = this.transform.eulerAngles;
        newObj.gameObject.SetActive(true);
        base.gameObject.SetActive(true);

        return newObj;
    }

    /// <summary>
    /// Tells MultiplayerCopyable that yes this should be copied
    /// 
    /// Usefull for if you can only copy when creating an object 
    /// so this can track wether or not it should copy this object
    /// </summary>
    public override bool ShouldBeCopied()
    {
        return true;
    }
}
