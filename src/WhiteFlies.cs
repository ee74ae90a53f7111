/*
 * Moves this object in a random walk: its heading drifts up to maxAngleChange degrees per second,
 * and it travels at speed along that heading.
 */
using UnityEngine;
public class WhiteFlies : MonoBehaviour
{
  float angle;
  public float maxAngleChange = 120;
  public float speed = 0.4f;
  void Start()
  {
    angle = Random.Range(0f,360f);
  }
  void Update()
  {
    angle += Random.Range(-maxAngleChange,maxAngleChange) * Time.deltaTime;
    transform.position += (Vector3)(GameMath.AClockWiseRotate(Vector2.up,angle) * speed * Time.deltaTime);
  }
}
