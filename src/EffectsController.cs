/*
 * Drives the on-screen chaos feedback for a round. Awake creates the colour and vignette masks and
 * the reaction sounds, and SetUp sizes them once GameController calls it. After that, two loops
 * run: Update counts down a random timer to drop background memes into the memes container, and a
 * once-a-second coroutine turns chaosValue and the container's child count into mask, camera and
 * counter-animation strength, sometimes adding fire and smoke. currentMemes records which ids are
 * on screen; spawners add to it, while OnBackgroundMemeDeath and the Guns object remove ids, so
 * the same meme does not appear twice at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectsController : MonoBehaviour {
    /// <summary>
    /// Negative ids mark effects that are not entries of memesPrefabs, so they can share
    /// currentMemes with meme indices without clashing; the non-negative ids are compared with
    /// values drawn from enabledMemes, which index memesPrefabs.
    /// </summary>
    public const int FIRE = -1;
    public const int SMOKE_WEED = -2;
    public const int QUICKSCOPE = -3;
    public const int WRONG_NUMBA = -4;
    public const int GUNS = -5;
    public const int FIRE_PARTICLE = -6;
    public const int YOLOOO = 0;
    public const int GRANMA = 1;
    public const int WALLY = 2;
    public const int FROG = 3;
    public const int MTN_DEW = 4;
    public const int REPORTER = 5;
    public const int KID = 6;
    public const int BROTHER = 7;
    public const int DORITOS = 8;
    public const int APPROVED = 9;
    public const int CHICKEN = 10;
    public const int COWBOY = 11;
    public const int DAT_BOI = 12;
    public const int PIZZA = 13;
    public const int RED_DANCE = 14;
    public const int SAX_GUY = 15;
    public const int SNOOP_DOGG = 16;
    public const int TWERK = 17;
    public const int WOMAN_DANCE = 18;
    public const int JOHN_CENA = 19;
    public const int BILL = 20;
    public const int GABEN = 21;
    public const int DOG = 22;

    /// <summary>
    /// Holds ids on screen and ids whose removal is still waiting in removeFromCurrent; spawnMeme
    /// and spawnFire skip any id found here.
    /// </summary>
    public HashSet<int> currentMemes = new HashSet<int>();
    public GameObject[] memesPrefabs;
    public GameObject explosion2Prefab;
    public GameObject hit;
    /// <summary>
    /// This class only reads it; it scales mask, camera and counter strength, switches to long
    /// reactions at 1, and adds smoke above 0.5.
    /// </summary>
    public float chaosValue;
    /// <summary>
    /// Fraction of a full background: recomputed each second as container children divided by five,
    /// capped at 1.
    /// </summary>
    public float chaosExtraValue;
    public GameObject pointsCounter;
    public GameObject reactionShortPrefab;
    public GameObject reactionLongPrefab;
    public GameObject coloredMaskPrefab;
    public GameObject vignettingMaskPrefab;
    public GameObject carouselPrefab;
    public GameObject sparksPrefab;
    public GameObject sparksLargePrefab;
    public GameObject partsPrefab;
    public GameObject sparksDustPrefab;
    public GameObject smokePrefab;
    public GameObject fireParticlePrefab;

    private float spawnTime = 5;

    private GameController game;
    private ColoredMask coloredMask;
    private VignettingMask vignettingMask;
    private MainCamera mainCamera;
    private GameObject sparksDust;
    private GameObject smoke;
    private Animator mainCameraAnimator;
    private List<byte> enabledMemes;
    /// <summary>
    /// Every AudioSource on one instantiated reaction object; OnDestroy removes that object through
    /// element 0.
    /// </summary>
    private AudioSource[] ReactionShort;
    private AudioSource[] ReactionLong;

    private void Awake() {
        this.game = GameController.instance;
        // The masks are children of the main camera so they follow it; their placement and size
        // wait for SetUp, which needs the final world size.
        this.coloredMask = Instantiate(this.coloredMaskPrefab, Camera.main.transform).GetComponent<ColoredMask>();
        this.vignettingMask = Instantiate(this.vignettingMaskPrefab, Camera.main.transform).GetComponent<VignettingMask>();
        this.mainCamera = Camera.main.GetComponent<MainCamera>();
        this.mainCameraAnimator = Camera.main.GetComponent<Animator>();
        ReactionShort = Instantiate(reactionShortPrefab).GetComponents<AudioSource>();
        ReactionLong = Instantiate(reactionLongPrefab).GetComponents<AudioSource>();
    }

	// Use this for initialization
	void Start () {
        this.pointsCounter = this.game.pointsCounter;
        // Layers 1 and 2 of the counter animator start switched off; the coroutine later drives
        // layer 1 with chaosValue.
        this.pointsCounter.GetComponent<Animator>().SetLayerWeight(1, 0);
        this.pointsCounter.GetComponent<Animator>().SetLayerWeight(2, 0);
        this.enabledMemes = CommonController.instance.enabledMemesBackground;
        spawnTime = UnityEngine.Random.Range(5f, 15f);
        StartCoroutine(CalculateEffects());
	}
	
	// Update is called once per frame
	void Update () {
        this.spawnTime -= Time.deltaTime;
        // When the timer runs out a new wait is always drawn, even if the container already holds
        // more than eight children and nothing spawns.
        if (this.spawnTime < 0) {
            if (this.getBackgroundMemesCount() <= 8) {
                this.spawnMeme();
            }
            float timeMultiplier = 1;
            if (this.enabledMemes.Count == 0) {
                timeMultiplier *= 5;
            } else {
                // More enabled memes give faster spawns: with 5 enabled the factor is 2 and the
                // next wait falls between 2 and 6 seconds, with 20 it is 0.5 to 1.5, and with none
                // it is 5 to 15.
                timeMultiplier *= 10f / this.enabledMemes.Count;
            }
            this.spawnTime = UnityEngine.Random.Range(timeMultiplier, 3 * timeMultiplier);
        }
        
    }

    public void SetUp() {
        Vector3 localPosition = new Vector3(0, 0, 10);
        this.coloredMask.transform.localPosition = localPosition;
        this.vignettingMask.transform.localPosition = localPosition;
        Vector3 coloredMaskSize = this.coloredMask.GetComponent<SpriteRenderer>().bounds.size;
        // Scales both masks so the colored mask's sprite covers the world size GameController
        // measured, which is why SetUp must run after GameController.setupDimensions.
        Vector3 scale = new Vector3(this.game.worldSize.x / coloredMaskSize.x, this.game.worldSize.y / coloredMaskSize.y, 1);
        this.coloredMask.transform.localScale = scale;
        this.vignettingMask.transform.localScale = scale;
        this.sparksDust = GameObject.Instantiate(this.sparksDustPrefab);
        Camera.main.GetComponent<MainCamera>().StartShake();
    }

    public void OnExplosion() {
        this.mainCamera.OnExplode();
        this.playReaction();
    }

    /// <summary>
    /// Does the same as OnExplosion.
    /// </summary>
    public void OnExplosionLarge() {
        this.mainCamera.OnExplode();
        this.playReaction();
    }

    public void OnHitMake() {
        // Converts the mouse position to world space; the overload below then sets z to 0.
        this.OnHitMake(Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }

    public void OnHitMake(Vector3 position) {
        this.OnHitMake(position, true);
    }

    public void OnHitMake(Vector3 position, bool isSound) {
        position.z = 0;
        GameObject go = Instantiate(this.hit, position, Quaternion.identity);
        // The flag is set right after Instantiate, before the new Hit's Start runs, so Start can
        // still disable its AudioSource.
        if (!isSound) {
            go.GetComponent<Hit>().isSound = false;
        }
    }

    public void OnSparks(Vector3 position) {
        GameObject go = Instantiate(this.sparksPrefab, position, Quaternion.identity);
        // Each of these short effects is removed half a second after it appears.
        Destroy(go, 0.5f);
    }

    public void OnSparksLarge(Vector3 position) {
        GameObject go = Instantiate(this.sparksLargePrefab, position, Quaternion.identity);
        Destroy(go, 0.5f);
    }

    public void OnParts(Vector3 position) {
        GameObject go = Instantiate(this.partsPrefab, position, Quaternion.identity);
        Destroy(go, 0.5f);
    }

    IEnumerator CalculateEffects() {
        while (true) {
            yield return new WaitForSeconds(1);
            //Calculate chaos extra effect
            this.chaosExtraValue = this.getBackgroundMemesCount() / 5f;
            if (this.chaosExtraValue > 1) {
                this.chaosExtraValue = 1;
            }
            
            this.coloredMask.calculateEffects(chaosValue);
            // The vignette blends both values: chaos 0.5 and extra 0.6 give 0.35 + 0.18 = 0.53.
            this.vignettingMask.calculateEffects(0.7f * chaosValue + 0.3f * chaosExtraValue);
            this.mainCamera.calculateEffects(chaosValue, chaosExtraValue);
            this.pointsCounter.GetComponent<Animator>().SetLayerWeight(1, chaosValue);
            // Counter animation speed runs from 2 at no chaos to 4 at chaos 1.
            this.pointsCounter.GetComponent<Animator>().SetFloat("ColoredSpeedMultiplier", (this.chaosValue + 1) * 2); 
            
            if (this.chaosExtraValue == 1) {
                this.spawnFire();
            }
            // Smoke is created once and made again only if that object was destroyed, since
            // Unity's comparison treats a destroyed object as null.
            if (!this.smoke && this.chaosValue > 0.5f) {
                this.smoke = GameObject.Instantiate(this.smokePrefab);
            }
        }
    }

    void spawnMeme() {
        int randomMeme = -1;
        // Stops when the container already has more children than there are enabled memes.
        if (this.getBackgroundMemesCount() > enabledMemes.Count) return;
        if (enabledMemes.Count > 0) {
            int repeat = 0;
            // Draws random enabled ids until one is not on screen; five candidates are tested, and
            // the sixth draw returns without spawning.
            do {
                randomMeme = enabledMemes[UnityEngine.Random.Range(0, enabledMemes.Count)];
                repeat++;
                if (repeat > 5) {
                    return;
                }
            } while (this.currentMemes.Contains(randomMeme));
            GameObject go = Instantiate(this.memesPrefabs[randomMeme], this.game.memes.backgroundMemesContainer.transform);
            go.transform.localPosition = Vector3.zero;
            // Turns world distances and sprite bounds into container-local units; every placement
            // below divides by it.
            float scale = this.game.memes.backgroundMemesContainer.transform.localScale.x;
            if (randomMeme == GRANMA || randomMeme == REPORTER) {
                // GRANMA and REPORTER sit half a world width right of the container origin, and
                // GRANMA is scaled so her sprite matches the world height.
                go.transform.localPosition = new Vector3(this.game.worldSize.x / 2 / scale, 0);
                if (randomMeme == GRANMA) {
                    Vector3 size = go.GetComponent<SpriteRenderer>().bounds.size;
                    float newScale = this.game.worldSize.y / size.y / scale;
                    go.transform.localScale = new Vector3(newScale, newScale, newScale);
                }
            }
            if (randomMeme == BROTHER) {
                // BROTHER mirrors that on the left.
                go.transform.localPosition = new Vector3(-this.game.worldSize.x / 2 / scale, 0);
            }
            if (randomMeme == WALLY) {
                Vector3 localPosition = go.transform.localPosition;
                // WALLY is raised by half of his sprite's height.
                localPosition.y = go.GetComponent<SpriteRenderer>().bounds.size.y / 2 / scale;
                go.transform.localPosition = localPosition;
            }
            if (randomMeme == MTN_DEW || randomMeme == DORITOS) {
                Vector3 localPosition = go.transform.localPosition;
                // MTN_DEW and DORITOS are placed half a world height above the origin.
                localPosition.y = this.game.worldSize.y / 2 / scale;
                go.transform.localPosition = localPosition;
            }
            if (randomMeme == APPROVED) {
                // APPROVED is scaled to the world height.
                float newScale = this.game.worldSize.y / go.GetComponent<SpriteRenderer>().bounds.size.y / scale;
                go.transform.localScale = new Vector3(newScale, newScale, newScale);
            }
            if (randomMeme == COWBOY || randomMeme == RED_DANCE || randomMeme == TWERK) {
                Vector3 objSize = go.GetComponent<SpriteRenderer>().bounds.size / scale;
                float yWorldSize = this.game.worldSize.y / scale;
                // Random spot that keeps the sprite within the world: with world width 10, sprite
                // width 2 and scale 1, x falls in -4 to 4, and y runs from 0 to the world height
                // minus the sprite height.
                float randomPosition = UnityEngine.Random.Range(0, yWorldSize - objSize.y);
                float maxPosition = (this.game.worldSize.x / scale - objSize.x) / 2;
                float xRandomPosition = UnityEngine.Random.Range(-maxPosition, maxPosition);
                Vector3 lp = go.transform.localPosition;
                lp.x = xRandomPosition;
                lp.y = randomPosition;
                go.transform.localPosition = lp;
            } else if (randomMeme == FROG || randomMeme == CHICKEN || randomMeme == PIZZA || randomMeme == SAX_GUY || 
                       randomMeme == SNOOP_DOGG || randomMeme == WOMAN_DANCE) {
                Vector3 lp = go.transform.localPosition;
                Vector3 size = go.GetComponent<SpriteRenderer>().bounds.size;
                if (randomMeme == FROG) {
                    lp.y = size.y / 2 / scale;
                }
                float spriteWidth = size.x;
                float randomMax = (this.game.worldSize.x - spriteWidth) / 2 / scale;
                // Integer Range excludes the upper bound, so rand is 1 to 4, giving the paired
                // layout below a one-in-four chance.
                int rand = UnityEngine.Random.Range(1,5);
                if (rand == 1 && (randomMeme == SNOOP_DOGG || randomMeme == FROG || randomMeme == SAX_GUY)) {
                    // Pair layout: one copy at a random x in the outer half of the right side, the
                    // other at the mirrored negative x, flipped to face the other way.
                    float min = randomMax * 0.5f;
                    float randomPosition = UnityEngine.Random.Range(min, randomMax);
                    lp.x = randomPosition;
                    go.transform.localPosition = lp;
                    GameObject go2 = Instantiate(this.memesPrefabs[randomMeme], this.game.memes.backgroundMemesContainer.transform);
                    lp.x = -randomPosition;
                    go2.transform.localPosition = lp;
                    // Re-parenting keeps the copy's world position but puts it under the first
                    // meme, so the pair adds one child to the container.
                    go2.transform.SetParent(go.transform);
                    go.GetComponent<SpriteRenderer>().flipX = true;
                } else {
					float xRandomPosition = UnityEngine.Random.Range(-randomMax, randomMax);
					lp.x = xRandomPosition;
					go.transform.localPosition = lp;
				}
            }
            // Recording the id stops this meme being picked again until its death is reported and
            // the delay has passed.
            go.GetComponent<BackgroundMeme>().SetId(randomMeme);
            this.currentMemes.Add(randomMeme);
        }
    }

    void spawnFire() {
        // Each fire effect has a 50% chance per call and is skipped while its id is in
        // currentMemes; calls come once a second while extra chaos is 1.
        if (!this.currentMemes.Contains(FIRE) && UnityEngine.Random.Range(0, 2) == 1) {
            GameObject fire = Instantiate(this.explosion2Prefab, new Vector3(), Quaternion.identity);
            SpriteRenderer fireRenderer = fire.GetComponent<SpriteRenderer>();
            if (UnityEngine.Random.Range(0, 2) == 1) {
                fireRenderer.flipX = true;
            }
            Vector3 size = fireRenderer.bounds.size;
            float scale = this.game.memes.backgroundMemesContainer.transform.localScale.x;
            // Stretches the sprite to the full world size; dividing by the container scale cancels
            // the scale added once it is parented with worldPositionStays false.
            float scaleX = this.game.worldSize.x / size.x / scale;
            float scaleY = this.game.worldSize.y / size.y / scale;
            Vector3 ls = fire.transform.localScale;
            ls.x = scaleX;
            ls.y = scaleY;
            fire.transform.localScale = ls;
            fire.transform.SetParent(this.game.memes.backgroundMemesContainer.transform, false);
            fire.GetComponent<BackgroundMeme>().SetId(FIRE);
            this.currentMemes.Add(FIRE);
        }
        if (!this.currentMemes.Contains(FIRE_PARTICLE) && UnityEngine.Random.Range(0, 2) == 1) {
            // The particle is not parented to the container, so unlike the fire it does not count
            // toward getBackgroundMemesCount.
            GameObject fp = GameObject.Instantiate(this.fireParticlePrefab);
            fp.GetComponent<BackgroundMeme>().SetId(FIRE_PARTICLE);
            this.currentMemes.Add(FIRE_PARTICLE);
        }
    }

    public void OnBackgroundMemeDeath(int id, int minTime) {
        // The id leaves currentMemes only after minTime seconds, delaying the same meme's return.
        this.StartCoroutine(this.removeFromCurrent(id, minTime));
    }

    IEnumerator removeFromCurrent(int id, int time) {
        yield return new WaitForSeconds(time);
        this.currentMemes.Remove(id);
    }
    
    public int getBackgroundMemesCount() {
        // Counts direct children only, so the fire counts but paired copies and the fire particle
        // do not.
        return this.game.memes.backgroundMemesContainer.transform.childCount;
    }

    public void StopSounds() {
        foreach(AudioSource source in ReactionShort) {
            source.mute = true;
        }
        foreach (AudioSource source in ReactionLong) {
            source.mute = true;
        }
    }

    private void playReaction() {
        if (chaosValue < 1) {
            // Below full chaos a random short reaction plays, even over one still playing.
            ReactionShort[UnityEngine.Random.Range(0, ReactionShort.Length)].Play();
        } else {
            // Integer Range excludes its upper bound, so the pick is any long source but the last,
            // which plays alongside when not already playing.
            AudioSource current = ReactionLong[UnityEngine.Random.Range(0, ReactionLong.Length - 1)];
            // A new long reaction starts only when none of the first four long sources is playing.
            if (!ReactionLong[0].isPlaying && !ReactionLong[1].isPlaying && !ReactionLong[2].isPlaying && !ReactionLong[3].isPlaying) {
                current.Play();
                if (!ReactionLong[ReactionLong.Length - 1].isPlaying) {
                    ReactionLong[ReactionLong.Length - 1].Play();
                }
            }
        }
    }

    void OnDestroy() {
        if (this.coloredMask) {
            Destroy(this.coloredMask.gameObject);
        }
        if (this.vignettingMask) {
            Destroy(this.vignettingMask.gameObject);
        }
        if (this.sparksDust) {
            Destroy(this.sparksDust);
        }
        if (this.smoke) {
            Destroy(this.smoke);
        }
        // Each array's sources share one object, so destroying element 0's owner removes the whole
        // set.
        Destroy(ReactionLong[0].gameObject);
        Destroy(ReactionShort[0].gameObject);
        this.mainCamera.StopShake();
    }
}
