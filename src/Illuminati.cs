/*
 * Drives one enemy that walks left along its lane, stops to hit the first meme it meets there, and
 * can be slowed, armoured, spinning or armed. IlluminatiController sets illuminati, protection,
 * gun, isRotating and sortingOrder right after Instantiate, before Start reads them. Each frame
 * Update eases the speed down once a stop is latched, then either moves the enemy or re-checks the
 * meme ahead and attacks on a cooldown. OnAttack lets protection pieces take damage before health,
 * and checkDeath reports the kill to the controller.
 */
using UnityEngine;

public class Illuminati : MonoBehaviour {

	public GameObject explosionPrefab;
    [HideInInspector] public GameObject illuminati;
    /// <summary>
    /// Indexed by the PROTECT_ constants. When it is not empty it must hold three slots, because
    /// Update and OnAttack loop over indices 0 to 2.
    /// </summary>
    [HideInInspector] public GameObject[] protection;
    [HideInInspector] public GameObject gun;
    [HideInInspector] public bool isRotating = false;

    public const int PROTECT_CAP = 0;
    public const int PROTECT_GLASS = 1;
    public const int PROTECT_JOINT = 2;

    GameController game;
    Animator animator;
    public float speed = 0.5f;
    public int health = 1;
    public int points = 1;
    public int damage = 1;
    public float timeToNextAttack = 3f;
    int direction = -1;
    bool isStay = false;
    [HideInInspector] public int sortingOrder;
	/// <summary>
	/// Attack cooldown in seconds. It starts at 0 and Update makes it negative on the first frame,
	/// so the first hit lands as soon as a meme is met.
	/// </summary>
	float time = 0f;
	float currentSpeed = 0f;
    bool isFirstMeme = false;
    /// <summary>
    /// X position past which a rotating enemy stops spinning. It is set 0.7 units left of where the
    /// enemy first touched a meme.
    /// </summary>
    float destFromFirstMeme;

    bool isStopped = false;
    float speedMultiplier = 1f;

    LayerMask enemyMask;

    private void Awake() {
        game = GameController.instance;
        currentSpeed = speed;
        enemyMask = game.memesMask;
    }

    // Use this for initialization
    void Start () {
        illuminati.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        animator = illuminati.GetComponent<Animator>();
        if (isRotating) {
            // Animator layer 3 plays the spin. Spinning enemies move at double speed until
            // StopRotating halves it.
            animator.SetLayerWeight(3, 1f);
            currentSpeed *= 2;
        }
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
        // The stop latches: once it is set, by Stop or by the controller's flag, nothing here
        // clears it.
        if (!isStopped) isStopped = game.illuminaties.isStopped;
        if (isStopped && speedMultiplier > game.illuminaties.minSpeedMultiplier) {
            // Slows by speedDelta per second down to the floor. With the defaults of 0.1 and 0.1,
            // going from 1 to 0.1 takes nine seconds.
            speedMultiplier -= game.illuminaties.speedDelta*Time.deltaTime;
            if (speedMultiplier < game.illuminaties.minSpeedMultiplier) {
                speedMultiplier = game.illuminaties.minSpeedMultiplier;
                // The floor is reached once, so the attack interval is doubled only that one time
                // and the gun is told to adjust.
                timeToNextAttack *= 2;
                if (gun != null) {
                    gun.GetComponent<Gun>().changeAttackTime();
                }
            }
            animator.SetFloat("SpeedMultiplier", speedMultiplier);
            currentSpeed = speedMultiplier * speed * (isRotating ? 2 : 1);

            if (illuminati) {
                // Maps the multiplier to a 0 to 1 weight for the stopped animation layer. With a
                // floor of 0.1, a multiplier of 0.55 gives 0.45 / 0.9 = 0.5.
                float weight = (1f - speedMultiplier) / (1f - game.illuminaties.minSpeedMultiplier);
                illuminati.GetComponent<Animator>().SetLayerWeight(4, weight);
                if (protection.Length > 0) {
                    for (int i = 0; i < 3; i++) {
                        if (protection[i]) {
                            protection[i].GetComponent<Protection>().SetStoppedWeight(weight);
                        }
                    }
                }
                if (gun) {
                    gun.GetComponent<Animator>().SetLayerWeight(1, weight);
                }
            }
        }
		if (!isStay) {
			transform.position += new Vector3(direction*currentSpeed*Time.deltaTime, 0f);
            if (isFirstMeme) {
                if (transform.position.x < destFromFirstMeme) {
                    StopRotating();
                }
            }
			if (transform.position.x < game.min.x) {
                Destroy(gameObject);
			}
		} else {
            // While staying, a ray of one unit in the walking direction keeps checking for the
            // meme ahead. When the meme is gone, the enemy walks on.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, new Vector2(direction, 0f), 1f, enemyMask);
            if (hit.transform == null) {
                isStay = false;
            } else  if (time < 0) {
                isStay = true;
                Meme meme = hit.collider.GetComponent<Meme>();
                meme.OnAttack(damage);
                game.effects.OnHitMake(hit.point);
                time = timeToNextAttack;
            }
		}
	}

	private void OnTriggerEnter2D(Collider2D col) {
        // The shifted layer bit must equal the whole memes mask, so only that layer counts.
        if ((1 << col.gameObject.layer) == enemyMask) { 
		    int sortingOrder = col.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
		    // The same sorting order means the same lane, because spawned enemies and placed memes
		    // both use 5 minus the row.
		    if (sortingOrder == this.sortingOrder) {
                // A spinning enemy passes through memes and only records where it should stop
                // spinning.
                if (isRotating) {
                    if (!isFirstMeme) {
                        destFromFirstMeme = transform.position.x - 0.7f;
                        isFirstMeme = true;
                    }
                    return;
                }
			    isStay = true;
			    if (time < 0) {
                    Meme meme = col.GetComponent<Meme>();
                    meme.OnAttack(damage);
                    game.effects.OnHitMake((transform.position + col.transform.position)/2);
				    time = timeToNextAttack;
			    }
		    } 
        }
	}

    public void OnAttack(int damage) {
        OnAttack(damage, true);
    }

    public void OnAttack(int damage, bool explosion) {
        // Destroy is deferred, so a hit after the killing one in the same frame must not die again.
        if (health <= 0) return;
        // Protection takes the hit first. A result of 0 or more clears that slot, and a positive
        // result carries on to the next piece and then to health, so a result of 2 passes 2
        // onward. A negative result, or exactly 0, ends the hit.
        if (protection.Length > 0) {
            for (int i = 0; i < 3; i++) {
                if (protection[i] != null) {
                    damage = protection[i].GetComponent<Protection>().OnAttack(damage);
                    if (damage >= 0) {
                        protection[i] = null;
                        if (damage > 0) continue;
                    }
                    if (animator != null) animator.SetTrigger("Damage");
                    return;
                }
            }
        }
        health -= damage;
        checkDeath(explosion);
        if (animator != null) animator.SetTrigger("Damage");
    }

    public void StopRotating() {
        isFirstMeme = isRotating = false;
        animator.SetLayerWeight(3, 0f);
        currentSpeed /= 2;
    }

    public void Stop() {
        isStopped = true;
    }

    void checkDeath(bool explosion) {
        if (health <= 0) {
            // Destroy only takes effect after this frame, so the position reads below still work.
            Destroy(transform.gameObject);
            if (direction == -1) game.illuminaties.OnIlluminatiDeath();
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
            game.effects.OnSparks(transform.position);
            // Calling OnAttack(damage, false) kills without the screen explosion or points.
            if (explosion) {
                game.effects.OnExplosion();
                game.AddPoints(points, transform.position);
            }
        }
    }
}
