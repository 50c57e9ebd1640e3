/*
 * Every timeToNextAttack seconds, once a 5-unit ray to the left against memesMask finds a
 * collider, it plays a fire effect parented to itself, passes damage to that Meme's OnAttack and
 * marks the hit point.
 */
using UnityEngine;

public class Gun : MonoBehaviour {
    public GameObject gunFirePrefab;
    public int damage = 1;
    public float timeToNextAttack = 1;
    float time;

    // Use this for initialization
    void Start () {
        time = this.timeToNextAttack;
    }
	
	// Update is called once per frame
	void Update () {
        time -= Time.deltaTime;
        if (time < 0) {
            RaycastHit2D hit = Physics2D.Raycast(this.transform.position, Vector2.left, 5, GameController.instance.memesMask);
            if (hit.collider != null) {
                GameObject go = Instantiate(this.gunFirePrefab, this.transform.position, Quaternion.identity);
                go.GetComponent<SpriteRenderer>().sortingOrder = this.GetComponent<SpriteRenderer>().sortingOrder;
                go.transform.SetParent(this.transform);
                // The effect lives for the length of its animator's current state.
                Destroy(go, go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
                hit.collider.GetComponent<Meme>().OnAttack(damage);
                GameController.instance.effects.OnHitMake(hit.point);
                time = timeToNextAttack;
            }
        }
    }

    /// <summary>
    /// Doubles the wait between shots, e.g. 1 second becomes 2.
    /// </summary>
    public void changeAttackTime() {
        this.timeToNextAttack = timeToNextAttack * 2;
    }
}
