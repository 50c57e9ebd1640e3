/*
 * Spawns enemies just past the right screen edge on a shrinking timer and runs the rounds.
 * StartSpawning fixes the spawn x and schedules illuminatiSpawn, which reschedules itself through
 * Invoke until countRound enemies have come out. Each enemy death calls OnIlluminatiDeath, which
 * raises chaos during a round. Once the last enemy of a finished round is gone, it grows the next
 * round's count and schedules its first spawn. isStopped is a shared flag that each Illuminati
 * polls to begin slowing down.
 */
using UnityEngine;

public class IlluminatiController : MonoBehaviour {

    GameController game;

    public GameObject illuminatiPrefab;
    public GameObject jointPrefab;
    public GameObject glassPrefab;
    public GameObject capPrefab;
    public GameObject gunPrefab;
    public float spawnTime = 15f;
    public float spawnTimeMin = 0.0528f;
    public float spawnTimeDelta = 0.8f;
    public float spawnFirstTime = 10f;
    public float spawnXCoord;
    public int countRound = 70;
    public int countFromRound = 0;
    public int countCurrent = 0;
    public float minSpeedMultiplier = 0.1f;
    public float maxSpeedMultiplier = 1f;
    public float speedDelta = 0.1f;
    public float countMultiplier = 1.5f;
    public int countFromLastSpawn;
    /// <summary>
    /// Read by every Illuminati each frame. They latch it, so NormalIlluminaties does not speed up
    /// enemies that are already slowing.
    /// </summary>
    [HideInInspector] public bool isStopped = false;

    float zIndex = -0.0001f;

    /// <summary>
    /// Bit flags over the random variant. JOINT, GLASS and CAP add protection pieces, ROTATED makes
    /// the enemy spin and GUN adds a gun.
    /// </summary>
    public const int JOINT = 0x01;
    public const int GLASS = 0x02;
    public const int CAP = 0x04;
    public const int ROTATED = 0x08;
    public const int GUN = 0x10;

    // Use this for initialization
    void Start () {
        game = GameController.instance;
    }

    // Update is called once per frame
    void Update () {
	}

    public void StartSpawning() {
        var cameraRightPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0));
        // Half a unit right of the visible screen, so enemies appear from off screen.
        spawnXCoord = cameraRightPos.x + 0.5f;
		Invoke("illuminatiSpawn", spawnFirstTime);
    }

    void illuminatiSpawn() {
        if (game.isConfirmed) return;
        countCurrent++;
		countFromRound++;
        int lane = Random.Range(0, GameController.HEIGHT);
        GameObject illuminatiObject = Instantiate(illuminatiPrefab, new Vector3(spawnXCoord, lane, zIndex), Quaternion.identity);
        // Random.Range with ints excludes the top value, so variants run from 0 to round minus 1
        // and later rounds reach more flag mixes. In round 6, a variant of 5 means JOINT plus CAP.
        int protectionVariant = Random.Range(0, game.round);

		Illuminati illuminati = illuminatiObject.GetComponent<Illuminati>();
        // Lane 0 gets order 5, lane 1 gets 4, and so on. Grid memes use the same formula, so lanes
        // can be matched by sorting order.
        illuminati.sortingOrder = 5 - lane;
        illuminatiObject.GetComponent<SpriteRenderer>().sortingOrder = 5 - lane;
        illuminati.illuminati = illuminatiObject.transform.Find("Illuminati").gameObject;
        if (protectionVariant != 0) {
            illuminati.protection = new GameObject[3];
            if ((protectionVariant & JOINT) == JOINT) {
                GameObject proto = Instantiate(jointPrefab, illuminati.illuminati.transform, false);
                proto.GetComponent<SpriteRenderer>().sortingOrder = 5 - lane;
                illuminati.protection[Illuminati.PROTECT_JOINT] = proto;
            }
            if ((protectionVariant & GLASS) == GLASS) {
                GameObject proto = Instantiate(glassPrefab, illuminati.illuminati.transform, false);
                proto.GetComponent<SpriteRenderer>().sortingOrder = 5 - lane;
                illuminati.protection[Illuminati.PROTECT_GLASS] = proto;
            }
            if ((protectionVariant & CAP) == CAP) {
                GameObject proto = Instantiate(capPrefab, illuminati.illuminati.transform, false);
                proto.GetComponent<SpriteRenderer>().sortingOrder = 5 - lane;
                illuminati.protection[Illuminati.PROTECT_CAP] = proto;
            }
            if ((protectionVariant & ROTATED) == ROTATED) illuminati.isRotating = true;

            if ((protectionVariant & GUN) == GUN) {
                GameObject gun = Instantiate(gunPrefab, illuminati.illuminati.transform, false);
                gun.GetComponent<SpriteRenderer>().sortingOrder = 5 - lane;
                illuminati.gun = gun;
            }
        }
        // Equals the square root of spawnTimeDelta times the old time, plus spawnTimeMin. With the
        // defaults, 15 becomes about 13.47, and repeated steps settle near 0.5 seconds.
        spawnTime = Mathf.Sqrt(spawnTimeDelta * spawnTime * spawnTime) + spawnTimeMin;
		zIndex -= 0.0001f;
		// Once the round's quota has spawned, scheduling stops until OnIlluminatiDeath starts the
		// next round.
		if (countFromRound >= countRound)
			countFromLastSpawn = countCurrent;
		else
			Invoke ("illuminatiSpawn", spawnTime);
    }

	public void OnIlluminatiDeath () {
		countCurrent--;
		if (countFromRound >= countRound) {
			// The round ends only when the last live enemy is gone.
			if (countCurrent < 1) {
				float firstTime = Random.Range(10f, 15f);
				Invoke("illuminatiSpawn", firstTime);
                // This tests the round that just finished, because game.round is increased below.
                if (game.round % 4 == 0 && game.round < 33) {
                    countRound = 100;
                } else {
				    // For example, 70 times 1.5 gives 105, and the multiplier then becomes the
				    // square root of 1.7, about 1.30. Repeated, it tends toward about 1.17.
				    countRound = (int)(countRound * countMultiplier);
                }
				countMultiplier = Mathf.Sqrt(countMultiplier + 0.2f);
				countFromRound = 0;
				zIndex = 0.0001f;
				game.round++;
				game.SetRoundValue();
			}
		} else {
            if (game.effects.chaosValue < 1f) {
                // During a round, chaos follows how many enemies have spawned, and 30 spawns reach
                // the cap of 1. Once it is at 1, it is left alone.
                game.effects.chaosValue = countFromRound/30f;
                if (game.effects.chaosValue > 1f) game.effects.chaosValue = 1f;
            }
        }
	}

    public void StopIlluminaties() {
        isStopped = true;
    }

    public void NormalIlluminaties() {
        isStopped = false;
    }

    void OnDestroy () {
        // Destroying the controller also clears every object tagged Illuminati.
        var enemies = GameObject.FindGameObjectsWithTag("Illuminati");
        foreach(GameObject enemy in enemies)
            Destroy(enemy);
    }
}
