/*
 * On every enable, sets the animator's "Offset" to a random value from 0 to 1 so copies don't
 * animate in step.
 */
using UnityEngine;

public class RandomOffsetAnimator : MonoBehaviour {
  void OnEnable() {
    var animator = GetComponent<Animator>();
    animator.SetFloat("Offset", Random.value);
  }
}
