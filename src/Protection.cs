/*
 * Object with health that takes damage and destroys itself when health reaches zero or below.
 */
using UnityEngine;

public class Protection : MonoBehaviour {
  Animator animator;

  public int health = 1;

  void Awake() {
    animator = GetComponent<Animator>();
  }

  public int OnAttack(int damage) {
    // On destruction this returns the overshoot: health 1 with damage 3 leaves -2 and returns 2,
    // while damage 1 returns 0. If the object survives, the result is -1.
    var value = Mathf.Abs(health -= damage);
    if (health <= 0) {
      Destroy(gameObject);
      return value;
    }
    return -1;
  }

  public void SetStoppedWeight(float weight) {
    animator.SetLayerWeight(1, weight);
  }
}
