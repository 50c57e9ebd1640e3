using UnityEngine;

/// <summary>
/// Gives each board item a random rotation and animation phase, so that the items do not move in
/// step; the selection border reads both to match its item.
/// </summary>
public class AnimatedMemesButton : MonoBehaviour {
  [HideInInspector] public bool isRotated;
  [HideInInspector] public float animationOffset;

  void Awake() {
    isRotated = Random.Range(0, 2) == 1;
    animationOffset = Random.value;
    var animator = GetComponent<Animator>();
    if (!isRotated) animator.SetLayerWeight(1, 0f);
    animator.SetFloat("Offset", animationOffset);
  }
}
