/*
 * Moves a "+N" UI label toward its target at 3000 canvas units per second and starts the child
 * Text's animation exactly once on arrival.
 */
using UnityEngine;

public class PlusTextContainer : MonoBehaviour {
  Vector3 to;
  RectTransform rectTransform;
  bool isTriggered;
  
  void Start () {
    rectTransform = GetComponent<RectTransform>();
  }
  
  void Update () {
    if (!isTriggered) {
      // MoveTowards lands exactly on the target once it is within one step, so this distance
      // reaches zero and the else branch runs; isTriggered stops it from running again.
      if ((to - rectTransform.anchoredPosition3D).sqrMagnitude
        > float.Epsilon) {
        var pos = Vector3.MoveTowards(rectTransform.anchoredPosition, to,
          Time.deltaTime * 3000);
        rectTransform.anchoredPosition = pos;
      } else {
        rectTransform.Find("Text").GetComponent<PlusText>().StartAnimation();
        isTriggered = true;
      }
    }
  }

  public void SetPosition(Vector3 to) {
    this.to = to;
  }
}
