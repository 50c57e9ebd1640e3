/*
 * Once its countdown has run out, it casts a ray ten units right against enemiesMask and, on a
 * hit, spawns jointWeaponPrefab half a unit to its right at its own sorting order.
 */
using UnityEngine;

public class Frog : MonoBehaviour {
    public GameObject jointWeaponPrefab;
    public float timeToNextAttack = 4;

    float time;
    Vector3 spawnOffset = new Vector3(0.5f, 0, 0);

    // Update is called once per frame
    void Update () {
        time -= Time.deltaTime;
        if (time < 0) {
            RaycastHit2D hit = Physics2D.Raycast(this.transform.position, Vector2.right, 10, GameController.instance.enemiesMask);
            if (hit.transform != null) {
               GameObject go = Instantiate(this.jointWeaponPrefab, this.transform.position + spawnOffset, Quaternion.identity);
                go.GetComponent<SpriteRenderer>().sortingOrder = this.GetComponent<SpriteRenderer>().sortingOrder;
                // The timer resets only after a shot, so with no enemy in range the ray is cast
                // every frame.
                time = timeToNextAttack;
            }
        }
    }
}
