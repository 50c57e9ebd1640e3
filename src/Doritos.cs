using UnityEngine;

/// <summary>
/// The Doritos meme: drops one chip beside itself after a delay, and the next only once that chip is
/// collected.
/// </summary>
public class Doritos : MonoBehaviour {
  public GameObject chipsPrefab;
  public float timeToNextChips = 5;
  public Vector3 chipsOffset = new Vector3(0.3f, -0.3f, 0);

  float time;
  bool isChipsPossible = true;

  void Start() {
    time = timeToNextChips;
  }

  void Update() {
    if (!isChipsPossible) return;
    time -= Time.deltaTime;
    if (time < 0) {
      var chips = Instantiate(chipsPrefab, transform.position + chipsOffset, Quaternion.identity);
      chips.GetComponent<DoritosChips>().doritos = this;
      GameController.instance.memes.doritos.Add(chips);
      isChipsPossible = false;
    }
  }

  public void SetNextChipsPossible() {
    isChipsPossible = true;
    time = timeToNextChips;
  }
}
