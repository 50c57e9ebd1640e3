/*
 * Plays the text's "Anim" trigger and removes its parent container 1.65 s later; PlusTextContainer
 * calls this once the label arrives.
 */
using UnityEngine;

public class PlusText : MonoBehaviour {
  void Start () {

  }
  
  public void StartAnimation() {
    var animator = GetComponent<Animator>();
    animator.SetTrigger("Anim");
    Destroy(GetComponent<RectTransform>().parent.gameObject, 1.65f);
  }
}
