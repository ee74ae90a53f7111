/*
 * Swaps this object's renderer between normalMat and outlineMat; Awake starts it on normalMat.
 */
using UnityEngine;

public class OutlineController : MonoBehaviour
{
  public Material normalMat;
  public Material outlineMat;
  Renderer rend;

  public void Awake()
  {
    rend = GetComponent<Renderer>();
    SetOutline(false);
  }
  
  public void SetOutline(bool outlineEnabled)
  {
    rend.material = outlineEnabled ? outlineMat : normalMat;
  }
}
