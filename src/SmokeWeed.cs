using UnityEngine;

public class SmokeWeed : MonoBehaviour {
  float time;

  public string text = "SMOKE WEED EVERYDAY";

  /// <summary>
  /// Lifetime equals the length of the current layer 0 state at Start. Enemies stay stopped and
  /// SMOKE_WEED stays listed until it ends.
  /// </summary>
  void Start() {
    time = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
    GameController.instance.illuminaties.StopIlluminaties();
    GameController.instance.texts.spawnText(text);
    GameController.instance.effects.currentMemes.Add(EffectsController.SMOKE_WEED);
  }

  void Update() {
    time -= Time.deltaTime;
    if (time < 0) {
      GameController.instance.illuminaties.NormalIlluminaties();
      GameController.instance.effects.currentMemes.Remove(EffectsController.SMOKE_WEED);
      Destroy(gameObject);
    }
  }
}
