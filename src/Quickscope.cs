/*
 * Sniper meme. SetPosition arms a shot at a target point with a 0.25 s delay. The shot damages
 * every enemy within radius of that point, shows the text and plays one of two sounds. 0.5 s later
 * the object sinks and removes itself. isStartShooted and isShooted separate the aiming phase from
 * the leaving phase, and both count down the shared time field.
 */
using UnityEngine;

/// <summary>
/// Marker QUICKSCOPE stays in currentMemes while this object exists. It first rises to local y 0.
/// </summary>
public class Quickscope : MonoBehaviour {
  public GameObject babySoundPrefab;
  public GameObject noscopeSoundPrefab;

  public int damage = 10;
  /// <summary>
  /// A reused countdown: 0.25 s before the shot, then 0.5 s before sinking.
  /// </summary>
  float time;
  public float radius = 0.2f;
  Vector2 target;
  bool isStartShooted;
  bool isShooted;

  public string text = "QUICKSCOPE 360";

  void Start() {
    GameController.instance.effects.currentMemes.Add(EffectsController.QUICKSCOPE);
  }

  void Update() {
    if (isShooted) {
      time -= Time.deltaTime;
      if (time < 0) {
        // Sinks at 4 units per second and is destroyed at local y -2 or lower.
        if (transform.localPosition.y > -2) {
          transform.localPosition -= new Vector3(0, 4f
            * Time.deltaTime, 0);
        } else {
          Destroy(gameObject);
          // Removes the same marker that Start added.
          GameController.instance.effects.currentMemes.Remove(EffectsController.QUICKSCOPE);
          return;
        }
      }
    } else {
      if (transform.localPosition.y < 0) {
        transform.localPosition += new Vector3(0, 4f * Time.deltaTime, 0);
        // Overshoot is clamped to the local origin, which also resets x and z.
        if (transform.localPosition.y > 0) {
          transform.localPosition = Vector3.zero;
        }
      }
    }

    if (isStartShooted) {
      time -= Time.deltaTime;
      if (time < 0) {
        transform.localPosition = Vector3.zero;
        // The overlap is centred on the stored target point, not on this object's position.
        var cols = Physics2D.OverlapCircleAll(target, radius,
          GameController.instance.enemiesMask);
        foreach (var col in cols) {
          col.GetComponent<Illuminati>().OnAttack(damage);
        }

        isShooted = true;
        isStartShooted = false;
        GameController.instance.texts.spawnText(text);
        
        // Either sound is equally likely, and the spawned sound object lives for the length of its
        // clip.
        var randomShoot = Random.Range(0, 2);
        var noscopeSound = noscopeSoundPrefab;
        if (randomShoot == 0) {
          noscopeSound = babySoundPrefab;
        }
        var gobNoscope = Instantiate(noscopeSound);
        Destroy(gobNoscope, gobNoscope.GetComponent<AudioSource>().clip.length);
        time = 0.5f;
      }
    }
  }

  public void SetPosition(float x, float y) {
    this.target = new Vector2(x, y);
    var anim = GetComponent<Animator>();
    anim.SetTrigger("Shoot");
    time = 0.25f;
    isStartShooted = true;
  }

  /// <summary>
  /// Skips the shot phase; when time is at or below 0, sinking begins on the next frame.
  /// </summary>
  public void Hide() {
    isShooted = true;
  }
}
