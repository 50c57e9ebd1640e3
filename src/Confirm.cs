using UnityEngine;

/// <summary>
/// The line left of the grid: the first Illuminati to reach it confirms the game, and the menu
/// returns timeToMenu seconds later.
/// </summary>
public class Confirm : MonoBehaviour {
  public float timeToMenu = 3;

  void OnTriggerEnter2D(Collider2D col) {
    GameController game = GameController.instance;
    if (game.isConfirmed || !col.CompareTag("Illuminati")) return;
    game.isConfirmed = true;
    game.texts.spawnConfirmText();
    game.GetComponent<SoundController>().StopMusic();
    game.effects.StopSounds();
    game.Invoke("DestroySelf", timeToMenu);
  }
}
