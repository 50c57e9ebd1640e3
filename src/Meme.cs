using UnityEngine;
public class Meme : MonoBehaviour {

    Animator animator;
    public int health = 3;

    private void Awake() {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update () {
        
    }

    public void OnAttack(int damage) {
        // Destroy is deferred, so a hit after the killing one in the same frame must not die again.
        if (health <= 0) return;
        health -= damage;
        checkDeath();
        // Destroy is deferred to the end of the frame, so triggering the animation after death is
        // still valid.
        animator.SetTrigger("Damage");
    }

    void checkDeath() {
        if (health <= 0) {
            GameController.instance.memes.OnMemeDeath(gameObject);
            GameController.instance.effects.OnSparksLarge(transform.position);
        } 
    }
}
