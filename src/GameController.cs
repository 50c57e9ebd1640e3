/*
 * Holds the round's state and builds the play screen. The first instance becomes the static
 * instance other scripts reach. Start reads the saved score, builds the canvas and finds its
 * counters, fits the camera, then calls SetUp on the memes, effects and texts components and
 * starts Illuminati spawning. Points, doritos and round are written to their Text counters
 * whenever they change, and DestroySelf saves score and best round before returning to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	public const int HEIGHT = 5;
	public const int WIDTH = 9;
	public const int BASE_WIDTH = 1280;
	public const int BASE_HEIGHT = 720;

	public static GameController instance;

	public LayerMask memesMask;
	public LayerMask enemiesMask;
	public LayerMask weaponsMask;

	[HideInInspector]
	public MemesController memes;
	[HideInInspector]
	public EffectsController effects;
	[HideInInspector]
	public TextController texts;
	[HideInInspector]
	public IlluminatiController illuminaties;

	public long pointsCount = 0;
    public GameObject doritosCounter;
	public GameObject pointsCounter;
	public GameObject roundCounter;
	public GameObject cameraHolder;

	public int doritosCount = 10;

	public int round = 1;
    
	public Vector3 worldSize;
	public Vector3 min;
	public Vector3 max;

	public GameObject gameCanvas;
	private GameObject canvas;
	public GameObject confirm;

	public bool isConfirmed = false;

    int memesMultiplier = 1;

	public float cameraX = 3.45f;
	public float cameraY = 2.6f;
	public float cameraZ = -10;
	public float cameraSize = 3.2f;

	

	void Awake() { 
		// Only the first controller claims the static instance; later ones leave it as is.
		if (instance == null) {
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
        CommonController common = CommonController.instance;
        pointsCount = common.store.score;
        findAllObjects ();

		// Dimensions come before the SetUp calls because EffectsController.SetUp sizes its masks
		// from worldSize.
		setupDimensions ();

		memes.SetUp ();
		effects.SetUp ();
		texts.SetUp ();
		illuminaties.StartSpawning ();

		common.analytics.LogScreen ("Game screen");
	}
	
	// Update is called once per frame
	void Update () {
	}

	void findAllObjects() {
		this.memes = this.GetComponent<MemesController> ();
		this.effects = this.GetComponent<EffectsController> ();
		this.texts = this.GetComponent<TextController> ();
		this.illuminaties = this.GetComponent<IlluminatiController>();

		// The prefab field is replaced by its spawned copy, which OnDestroy later removes.
		this.confirm = Instantiate (this.confirm, new Vector3(-1.1f, 2.5f, 0), Quaternion.identity);

		this.cameraHolder = GameObject.Find ("CameraHolder");
		canvas = GameObject.Instantiate (gameCanvas);
		this.canvas.GetComponent<Canvas> ().worldCamera = Camera.main;

		GameObject topPanel = canvas.transform.FindChild ("TopPanel").gameObject;
        this.doritosCounter = topPanel.transform.Find("Panel").Find("DoritosCounter").gameObject;
        this.doritosCounter.GetComponent<Text>().text = this.doritosCount.ToString();
        this.pointsCounter = topPanel.transform.Find ("PointsCounter").gameObject;
		this.pointsCounter.GetComponent<Text>().text = this.pointsCount.ToString();

		this.roundCounter = topPanel.transform.Find ("RoundCounter").gameObject;
		this.SetRoundValue ();

        this.memes.memesBoardContainer = this.canvas.transform.Find("MemesBoard").Find("MemesBoardContainer").gameObject;
    }

	void setupDimensions() {
		this.cameraX = 4f;
		this.cameraY = 2;

		min = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, 0));
		max = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, 1));
		worldSize = max - min;

		Vector2 offset = new Vector2 ();
		// Space kept for the top panel: width is 12.5% of world width and height 0.53125 of that,
		// e.g. 2 by 1.0625 for a 16 by 9 world.
		float toppanelWidth = 0.125f * worldSize.x;
		float toppanelHeight = 0.53125f * toppanelWidth;
		offset = new Vector3(toppanelWidth, toppanelHeight);

		Vector2 worldSquaredSize = worldSize - (Vector3)offset;
		Vector2 worldSizeDif = worldSquaredSize - new Vector2(WIDTH, HEIGHT);
	

		// Zooms out only when the remaining area is under the 9 by 5 board, with the tighter axis
		// deciding. Example: an 8 by 4.5 world leaves 7 by 3.96875, x is tighter, and the default
		// size 3.2 becomes 3.2 × 9.45 / 7 = 4.32.
		if (worldSizeDif.x < 0 || worldSizeDif.y < 0) {
			if (worldSizeDif.x < worldSizeDif.y) {
				this.cameraSize *= 9.45f / worldSquaredSize.x;
			} else {
				this.cameraSize *= 5.25f / worldSquaredSize.y;
			}
		}

		this.cameraX -= offset.x / 2;
		this.cameraY += offset.y / 1.4f;

		this.cameraHolder.transform.position = new Vector3 (this.cameraX, this.cameraY, this.cameraZ);
		Camera.main.orthographicSize = cameraSize;

		// Measured again so worldSize, min and max describe the view after the zoom.
		this.min = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, 0));
		this.max = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, 1));
		worldSize = max - min;
	}

	public void AddDoritos(int count) {
        this.doritosCount += count;
        this.doritosCounter.GetComponent<Text>().text = this.doritosCount.ToString();
    }

	public void AddPoints(int count, Vector3 from) {
        // Example: round 3, multiplier 2 and count 5 add 30 points.
        int addedPoints = this.round * this.memesMultiplier * count;
		this.pointsCount += addedPoints;
		this.pointsCounter.GetComponent<Text>().text = this.pointsCount.ToString();
        this.texts.plusText(addedPoints, from);
    }

    public void AddMultiplierValue(int multiplier) {
        // A multiplier pushed below 1 restarts from 1 before multiplying.
        if (this.memesMultiplier < 1) {
            this.memesMultiplier = 1;
        }
        this.memesMultiplier *= multiplier;
    }

    public void RemoveMultiplierValue(int multiplier) {
        // Integer division rounds down: 6 / 2 gives 3, but 3 / 2 gives 1.
        this.memesMultiplier /= multiplier;
        if (this.memesMultiplier < 1) {
            this.memesMultiplier = 1;
        }
    }

    public void SetRoundValue() {
        this.roundCounter.GetComponent<Text>().text = "X" + round.ToString();
    }

	public void DestroySelf() {
        CommonController common = CommonController.instance;
        common.store.score = pointsCount;
        common.store.maxRound = Mathf.Max(common.store.maxRound, round);
        common.saveStore();
		// Destroy takes effect at the end of the frame, so CreateMenu still runs afterwards.
		Destroy (gameObject);
        common.CreateMenu ();
	}

	void OnDestroy() {
		// Removes the canvas and confirm copies made in findAllObjects.
		Destroy (this.canvas);
		Destroy (this.confirm);
	}
}
