/*
 * Moves a projectile right along its lane. When it touches an enemy in the same lane, it slows
 * that enemy through Stop, plays hit effects halfway between them and removes itself. Past x = 10
 * it is destroyed.
 */
using UnityEngine;

public class JointWeapon : MonoBehaviour {

    public float speed = 1.5f;
    int sortingOrder;

	// Use this for initialization
	void Start () {
        sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
	}
	
	// Update is called once per frame
	void Update () {
        transform.position += new Vector3(speed * Time.deltaTime, 0);
        if (transform.position.x > 10) {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.GetComponent<SpriteRenderer>().sortingOrder == sortingOrder && (1 << col.gameObject.layer) == GameController.instance.enemiesMask) {
            col.gameObject.GetComponent<Illuminati>().Stop();
            var effectPosition = (transform.position + col.transform.position) / 2;
            GameController.instance.effects.OnHitMake(effectPosition);
            GameController.instance.effects.OnParts(effectPosition);
            Destroy(gameObject);
        }
    }
}
