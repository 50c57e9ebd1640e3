using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One meme on the game's board. Its button can be chosen only once it has recharged and the
/// doritos cover its cost.
/// </summary>
public class BoardItem : MonoBehaviour {
  public int cost = 5;
  public float rechargeTime = 5;

  float time;
  Button button;

  void Start() {
    button = GetComponent<Button>();
  }

  void Update() {
    time -= Time.deltaTime;
    button.interactable = time < 0 && GameController.instance.doritosCount >= cost;
  }

  public void setNextEnable() {
    time = rechargeTime;
  }
}
