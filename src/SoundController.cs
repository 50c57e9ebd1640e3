/*
 * Plays music by picking a random clip from main, then picking again each time the current clip's
 * length has elapsed.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
  public AudioClip[] main;

  AudioSource source;
  /// <summary>
  /// This starts below zero so a clip plays on the first frame; the same clip can be picked twice
  /// in a row.
  /// </summary>
  float timeToNextMusic = -1;

  void Start() {
    source = GetComponent<AudioSource>();
  }

  void Update() {
    if (timeToNextMusic < 0) {
      var i = UnityEngine.Random.Range(0, main.Length);
      var clip = main[i];
      source.clip = clip;
      source.Play();
      timeToNextMusic = clip.length;
    }
    timeToNextMusic -= Time.deltaTime;
  }

  public void StopMusic() {
    source.Stop();
    // Update keeps swapping clips after this; the mute keeps them silent.
    source.mute = true;
  }
}
