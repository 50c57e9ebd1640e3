using UnityEngine;

/// <summary>
/// A meme, or fire, behind the board: multiplies the points while it is on screen, lives one play of
/// its animator's first state, and then keeps its id blocked for blockTime seconds.
/// </summary>
public class BackgroundMeme : MonoBehaviour {
  public int multiplier = 2;
  public int blockTime = 10;

  int id;

  public void SetId(int id) {
    this.id = id;
    GameController.instance.AddMultiplierValue(multiplier);
    Invoke("OnDeath", GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
  }

  void OnDeath() {
    Destroy(gameObject);
    GameController.instance.RemoveMultiplierValue(multiplier);
    GameController.instance.effects.OnBackgroundMemeDeath(id, blockTime);
  }
}
