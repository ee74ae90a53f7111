/*
 * At Start, gives the attached Rigidbody2D the configured velocity and spin.
 */
using Game.Animation; 
using UnityEngine; 
using UnityEngine.Events; 
using UnityEngine.UI;  
 
public partial class SetVelAtStart : MonoBehaviour {  
    public  float                    roll;
    public  Vector2                  vel;
    private Rigidbody2D              rigidBod;
  private void Start() {
    rigidBod = GetComponent<Rigidbody2D>();
    ApplyForce();
  }

  /// <summary>
  /// Needs rigidBod, so it only works after Start; roll is in degrees per second.
  /// </summary>
  public void ApplyForce() {
    rigidBod.velocity      = vel;
    rigidBod.angularVelocity = roll;
  } 
}
