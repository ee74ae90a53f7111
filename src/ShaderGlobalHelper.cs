/*
 * Keeps one persistent object that publishes global shader values. Pixel multipliers derived from
 * OrthoSize.gameCameraMulti over screen height and width are refreshed on screen changes, and
 * unscaled time is sent every frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class ShaderGlobalHelper : MonoBehaviour
{
  public static ShaderGlobalHelper instance;

  public static void Intialize()
  {
    // Adding the component runs its Awake, which assigns instance, so later calls reuse that
    // object.
    if(!instance){instance = new GameObject(string.Empty).AddComponent<ShaderGlobalHelper>();}
  }
  private void Awake()
  {
    instance = this;
    DontDestroyOnLoad(gameObject);
    ScreenController.AddOnScreenDimensionChange(OnScreenSizeChange);
  }

  // We add this so awake has the time to setup the listener via AddOnScreenDimensionChange
  private void Start()
  {
    OnScreenSizeChange();
  }

  void OnScreenSizeChange()
  {
    Shader.SetGlobalFloat("NormPixelMultiY",OrthoSize.gameCameraMulti/Screen.height);
    Shader.SetGlobalFloat("NormPixelMultiX",OrthoSize.gameCameraMulti/Screen.width);
  }

  private void Update()
  {
    Shader.SetGlobalFloat("UTime",Time.unscaledTime);
  }
}
