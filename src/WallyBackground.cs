/*
 * On start, plays its own audio after a one-second delay and spawns a one-off sound object that is
 * removed when its clip ends.
 */
using UnityEngine;

public class WallyBackground : MonoBehaviour {
  public GameObject wowSoundPrefab;

  void Start() {
    GetComponent<AudioSource>().PlayDelayed(1);
    var gob = Instantiate(wowSoundPrefab);
    Destroy(gob, gob.GetComponent<AudioSource>().clip.length);
  }
}
