using UnityEngine;

public class Explosion : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The object lives for exactly one cycle of the state the animator starts in.
        Destroy (this.gameObject, this.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);
	}
}
