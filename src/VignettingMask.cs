/*
 * Screen vignette whose opacity follows the chaos value and whose shader "_Offset" pulses
 * continuously.
 */
using UnityEngine;

public class VignettingMask : MonoBehaviour {
  SpriteRenderer spriteRenderer;
  Material material;
  float offset;
  public byte maxAlpha = 100;

  void Awake() {
    spriteRenderer = GetComponent<SpriteRenderer>();
    material = spriteRenderer.material;
  }

  void Start() {

  }

  void Update() {
    // PingPong goes from 0 to 1 and back to 0 over two seconds.
    offset = Mathf.PingPong(Time.time, 1);
    material.SetFloat("_Offset", offset);
  }

  public void calculateEffects(float chaosValue) {
    if (!spriteRenderer.enabled) {
      spriteRenderer.enabled = true;
    }
    // Alpha is chaos × maxAlpha / 255, so 0.5 × 100 / 255 ≈ 0.2. At chaos 1 or more, the last
    // alpha is kept.
    if (chaosValue < 1) {
      var color = spriteRenderer.color;
      color.a = chaosValue * maxAlpha / 255f;
      spriteRenderer.color = color;
    }
  }
}
