/*
 * A temporary screen-wide barrage. On start it scales to the world width, takes its animation
 * state's length as its lifetime, shows its text, registers the GUNS id and sets memes.isGuns.
 * From 0.1 s on, every 0.2 s it scatters 10 to 19 silent hits over the visible area and deals 100
 * to at most five Illuminati. When the lifetime ends it removes itself and its id and deals 100 to
 * every Illuminati.
 */
using System.Collections.Generic;
using UnityEngine;

public class Guns : MonoBehaviour {
    private float time;
    public string text = "GUNS";

    // Use this for initialization
    void Start () {
        Vector3 size = GetComponent<SpriteRenderer>().bounds.size;
        float width = GameController.instance.worldSize.x / size.x;
        Vector3 localScale = this.transform.localScale;
        // Uniform x and y scale that makes the sprite exactly as wide as the world.
        localScale.x = localScale.y = width;
        this.transform.localScale = localScale;
        time = this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        InvokeRepeating("OnGuns", 0.1f, 0.2f);
        GameController.instance.memes.isGuns = true;
        GameController.instance.texts.spawnText(text);
        GameController.instance.effects.currentMemes.Add(EffectsController.GUNS);
    }
	
	// Update is called once per frame
	void Update () {
        this.time -= Time.deltaTime;
        if (time < 0) {
            // Destroy waits until the end of the frame, so the lines below still run.
            Destroy(gameObject);
            GameController.instance.effects.currentMemes.Remove(EffectsController.GUNS);
            GameObject[] illuminaties = GameObject.FindGameObjectsWithTag("Illuminati");
            for (int i = 0, len = illuminaties.Length; i < len; i++) {
                illuminaties[i].GetComponent<Illuminati>().OnAttack(100);
            }
        }
	}

    void OnGuns() {
        GameController game = GameController.instance;
        int count = Random.Range(10, 20);
        Vector3 position = new Vector3();
        for (int i = 0; i < count; i++) {
            position.x = Random.Range(game.min.x, game.max.x);
            position.y = Random.Range(game.min.y, game.max.y);
            game.effects.OnHitMake(position, false);
        }
        GameObject[] illuminaties = GameObject.FindGameObjectsWithTag("Illuminati");
        int len = illuminaties.Length;
        if (len > 5) {
            // Only the first five found are attacked on each tick.
            len = 5;
        }
        for (int i = 0; i < len; i++) {
            illuminaties[i].GetComponent<Illuminati>().OnAttack(100);
        }
    }
}
