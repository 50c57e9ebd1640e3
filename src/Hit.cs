using UnityEngine;

public class Hit : MonoBehaviour {
    public float timeToLive = 1;
    public bool isSound = true;

    // Use this for initialization
    void Start () {
        // Silent hits disable their AudioSource here in Start, so isSound must be set right after
        // instantiating.
        if (!isSound) {
            GetComponent<AudioSource>().enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        timeToLive -= Time.deltaTime;
        if (timeToLive < 0) {
            Destroy(this.gameObject);
        }
	}
}
