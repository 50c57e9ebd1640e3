/*
 * Basic projectile that moves right at speed units per second. It is removed past x = 10 or when
 * it hits an enemy on its own sorting order.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
  int sortingOrder;

  public int damage = 1;
  public float speed = 1.5f;

  void Start() {
    sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
  }

  void Update() {
    transform.position += new Vector3(speed * Time.deltaTime, 0);
    if (transform.position.x > 10) {
      Destroy(gameObject);
    }
  }

  void OnTriggerEnter2D(Collider2D col) {
    if (col.gameObject.GetComponent<SpriteRenderer>().sortingOrder
      == sortingOrder && (1 << col.gameObject.layer)
      == GameController.instance.enemiesMask) {
      // Destroy is deferred to the end of the frame, so the damage and effects below still run.
      Destroy(gameObject);

      col.gameObject.GetComponent<Illuminati>().OnAttack(damage);

      // Effects appear midway between the projectile and the enemy.
      var pos = (transform.position + col.transform.position) / 2;
      GameController.instance.effects.OnHitMake(pos);
      GameController.instance.effects.OnParts(pos);
    }
  }
}
