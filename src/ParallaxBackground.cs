/*
 * Scrolls this object to the right of its start position and wraps it back every tileSizeZ units,
 * which makes the background loop.
 */
using UnityEngine;

public class ParallaxBackground : MonoBehaviour {
  public float scrollSpeed;
  public float tileSizeZ;

  private Vector3 startPosition;

  void Start () {
    startPosition = transform.position;
  }

  void Update () {
    // Repeat wraps the value into [0, tileSizeZ). For example, speed 2, tile 5 and time 3.5 give
    // 7, which wraps to 2.
    float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
    transform.position = startPosition + Vector3.right * newPosition;
  }
}
