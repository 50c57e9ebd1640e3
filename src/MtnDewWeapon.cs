/*
 * Turret that casts three 10-unit rays against enemies (up-right, right, down-right) each time its
 * cooldown expires. On the first hit it fires three bottles, one along each of the same vectors,
 * and restarts the cooldown.
 */
using UnityEngine;

public class MtnDewWeapon : MonoBehaviour {
  public GameObject mtnDewBottlePrefab;

  public int damage = 1;
  public float timeToNextAttack = 3;

  Collider2D collider2d;
  float time = 0;

  Vector3 spawnOffset = new Vector3(0.2f, 0.1f, 0);
  Vector2[] vector = {
    new Vector2(1, 0.5f),
    new Vector2(1, 0),
    new Vector2(1, -0.5f),
  };
  
  void Start() {
    collider2d = GetComponent<Collider2D>();
  }

  void Update() {
    time -= Time.deltaTime;
    if (time < 0) {
      for (int i = 0; i < 3; i++) {
        // The weapon's own collider is off only for the cast, which keeps it out of the ray test.
        collider2d.enabled = false;
        var info = Physics2D.Raycast(transform.position, vector[i], 10,
          GameController.instance.enemiesMask);
        collider2d.enabled = true;
        // If no ray hits, time stays negative and the scan repeats every frame until an enemy is
        // in line.
        if (info.transform != null) {
          for (int j = 0; j < 3; j++) {
            var gob = Instantiate(mtnDewBottlePrefab, transform.position
              + spawnOffset, Quaternion.identity);
            gob.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>()
              .sortingOrder + 3;
            gob.GetComponent<MtnDewBottleWeapon>().SetDirection(vector[j]);
            time = timeToNextAttack;
          }
          break;
        }
      }
    }
  }
}
