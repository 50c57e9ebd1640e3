/*
 * Character that crosses the screen to the right at speed units per second. It damages each enemy
 * on its own sorting order that it touches and is removed past GameController's max x.
 */
using UnityEngine;

public class Sanic : MonoBehaviour {
  int sortingOrder;

  public int damage = 15;
  public float speed = 10;
  public string text = "SANIC";

  void Start() {
    sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
    GameController.instance.texts.spawnText(text);
  }

  void Update() {
    var pos = transform.position;
    pos.x += speed * Time.deltaTime;
    transform.position = pos;
    if (transform.position.x > GameController.instance.max.x) {
      Destroy(gameObject);
    }
  }

  void OnTriggerEnter2D(Collider2D col) {
    // Only enemies sharing its sorting order count, and a hit does not destroy it, so it can
    // strike several enemies.
    if (col.gameObject.GetComponent<SpriteRenderer>().sortingOrder
      == sortingOrder  && (1 << col.gameObject.layer)
      == GameController.instance.enemiesMask) {
      col.GetComponent<Illuminati>().OnAttack(damage);

      // The ray toward the enemy finds a contact point for the hit effect; if the ray hits
      // nothing, no effect is shown.
      var info = Physics2D.Raycast(transform.position, col.transform.position - transform.position);
      if (info.collider != null) {
        GameController.instance.effects.OnHitMake(info.point);
      }
    }
  }
}
