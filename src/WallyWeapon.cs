/*
 * Meme that explodes when it touches an enemy on its own sorting order. It damages every enemy
 * within radius 1, spawns the explosion prefab and large effects, reports its death to the meme
 * controller and shows its text.
 */
using UnityEngine;

public class WallyWeapon : MonoBehaviour {
  public GameObject explosionPrefab;

  GameController game;
  int sortingOrder;

  public int damage = 100;
  public string text = "WOW";

  void Start() {
    game = GameController.instance;
    sortingOrder =  GetComponent<SpriteRenderer>().sortingOrder;
  }

  void OnTriggerEnter2D(Collider2D col) {
    if (col.gameObject.GetComponent<SpriteRenderer>().sortingOrder
      == sortingOrder && (1 << col.gameObject.layer)
      == game.enemiesMask) {
      Vector2 center = new Vector2(transform.position.x,
        transform.position.y);
      // This damages everything in range, not just the enemy that set it off.
      var cols = Physics2D.OverlapCircleAll(center, 1,
        game.enemiesMask);
      foreach (var c in cols) {
        c.GetComponent<Illuminati>().OnAttack(damage);
      }

      Instantiate(explosionPrefab, transform.position, Quaternion.identity);

      game.effects.OnSparksLarge(transform.position);
      game.effects.OnExplosionLarge();
      game.memes.OnMemeDeath(gameObject);

      GameController.instance.texts.spawnText(text);
    }
  }
}
