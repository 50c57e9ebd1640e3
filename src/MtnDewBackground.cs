/*
 * Spawns two background bottle prefabs at this object's position every 0.2 s.
 */
using UnityEngine;

public class MtnDewBackground : MonoBehaviour {
  public GameObject mtnDewBottleBackgroundPrefab;

  /// <summary>
  /// This starts below zero so the first Update spawns at once; after that, about ten bottles
  /// appear per second.
  /// </summary>
  float time = -1;
  
  void Start() {
  
  }
  
  void Update() {
    if (time < 0) {
      spawnBottle();
      time = 0.2f;
    }
    time -= Time.deltaTime;
  }

  void spawnBottle() {
    Instantiate(mtnDewBottleBackgroundPrefab, transform.position, Quaternion.identity);
    Instantiate(mtnDewBottleBackgroundPrefab, transform.position, Quaternion.identity);
  }
}
