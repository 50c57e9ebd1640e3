/*
 * Projectile fired by MtnDewWeapon. It travels along the direction given to SetDirection and
 * damages the first enemy it touches. It plays hit and particle effects at the midpoint of the
 * contact and is removed on a hit or once past x = 10.
 */
using UnityEngine;

public class MtnDewBottleWeapon : MonoBehaviour {
  Vector3 direction;

  public int damage = 1;
  public float speed = 3;

  void Start() {
    var animator = GetComponent<Animator>();
    animator.SetFloat("SpeedMultiplier", 1.5f);
    animator.SetFloat("Offset", Random.Range(0, 1f));
  }

  void Update() {
    // Each step is speed × deltaTime toward a point one direction-length ahead, so speed is in
    // units per second for vectors like (1, 0.5). Until a direction is set, the zero vector keeps
    // it still.
    transform.position = Vector3.MoveTowards(transform.position,
      transform.position + direction, speed * Time.deltaTime);
    if (transform.position.x > 10) {
      Destroy(gameObject);
    }
  }

  void OnTriggerEnter2D(Collider2D col) {
    // The layer bit is compared to the mask for equality, so this matches only when enemiesMask
    // holds this single layer.
    if ((1 << col.gameObject.layer) == GameController.instance.enemiesMask) {
      Destroy(gameObject);

      col.gameObject.GetComponent<Illuminati>().OnAttack(damage);

      var pos = (transform.position + col.transform.position) / 2;
      GameController.instance.effects.OnHitMake(pos);
      GameController.instance.effects.OnParts(pos);
    }
  }

  public void SetDirection(Vector2 direction) {
    this.direction = new Vector3(direction.x, direction.y, 0);
  }
}
