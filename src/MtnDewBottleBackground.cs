/*
 * Decorative bottle that drifts in a random direction and destroys itself once it leaves
 * GameController's min/max bounds.
 */
using UnityEngine;

public class MtnDewBottleBackground : MonoBehaviour {
  Vector3 direction;

  void Start() {
    direction = new Vector3(
      Random.Range(-1f, 1f),
      Random.Range(-1f, 1f),
      0);
    var animator = GetComponent<Animator>();
    // Zeroes the weight of either animator layer 1 or layer 2 with equal chance, so only one of
    // the two stays active.
    if (Random.Range(0, 2) == 0) {
      animator.SetLayerWeight(1, 0);
    } else {
      animator.SetLayerWeight(2, 0);
    }
  }

  void Update() {
    // MoveTowards from zero gives a step of 3 × deltaTime along direction, capped at the
    // direction's own length, so most bottles move at 3 units per second.
    transform.position += Vector3.MoveTowards(Vector3.zero, direction,
      Time.deltaTime * 3);
    if (transform.position.x < GameController.instance.min.x
      || transform.position.x > GameController.instance.max.x
      || transform.position.y < GameController.instance.min.y
      || transform.position.y > GameController.instance.max.y) {
      Destroy(gameObject);
    }
  }
}
