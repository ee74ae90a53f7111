/*
 * Passes the inspector's timeBetweenGlances into the _TimeBetweenGlances property of this object's
 * material, taken from a Renderer if present, otherwise from a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlanceManager : MonoBehaviour
{
  public float timeBetweenGlances;
  Material mat;
  Text text;
  private void Awake()
  {
    ShaderGlobalHelper.Intialize();
    
    var renderer = GetComponent<Renderer>();
    text = GetComponent<Text>(); // This must go before materialss switch
    if(renderer){mat = GetComponent<Renderer>().material;}
    else if(text){mat = text.material;}

    mat.SetFloat("_TimeBetweenGlances", timeBetweenGlances);
  }
}
