/*
 * Shop entry for one meme. On Start it reads ownership from store.memes, where a value of 1 means
 * owned and a missing key counts as not owned. A click buys the meme if the score covers the cost:
 * it deducts the cost, records the meme, saves the store and refreshes the menu score.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuMeme : MonoBehaviour {
  CommonController contr;

  public string memeName = "meme1";
  public int cost = 500;

  bool isOwned;
  Button button;

  public static string OWNED = "OWNED";

  void Start() {
    contr = CommonController.instance;

    byte value = 0;
    if (contr.store.memes.ContainsKey(memeName)) {
      value = contr.store.memes[memeName];
    }
    isOwned = value == 1;

    if (isOwned) {
      GetComponent<Text>().text = OWNED;
    }

    button = GetComponent<Button>();
    button.onClick.AddListener(() => {
      OnClick();
    });
  }
  
  void Update() {
  
  }

  void OnClick() {
    contr.OnHitUIMake();
    // Buying needs score ≥ cost. For example, a score of 700 and a cost of 500 leaves 200, while a
    // score of 499 only plays the click sound.
    if (!isOwned && contr.store.score - cost >= 0) {
      setOwned();
    }
  }

  void setOwned() {
    GetComponent<Text>().text = OWNED;
    isOwned = true;
    contr.store.memes.Add(memeName, 1);
    contr.store.score -= cost;
    contr.saveStore();
    contr.menuController.SetScore();
  }
}
