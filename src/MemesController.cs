/*
 * Runs the player's side of the board: a grid of tiles, with memesOnTiles recording the meme in
 * each cell, a side menu with one button per enabled meme, and the mouse handling that places
 * memes. SetUp must run before Update, since it fetches the game and builds the tiles, menu and
 * background container. A menu button calls SelectMeme, which stores the chosen id and prefab and
 * draws a border on that button. Holding the mouse shows crosshair lines on cells that
 * PerformClick accepts. Releasing over a tile calls OnTileClick, which places the meme, charges
 * its cost and clears the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MemesController : MonoBehaviour {

    GameController game;

    /// <summary>
    /// NONE means nothing is selected and REMOVE selects the delete tool. Ids of 0 and up index
    /// memesPrefab and memesBoardItemPrefab.
    /// </summary>
    public const int NONE = -1;
    public const int REMOVE = -2;
    public const int DORITOS = 0;
    public const int DOGE = 1;
    public const int BEARD = 2;
    public const int WALLY = 3;
    public const int QUICKSCOPE = 4;
    public const int SMOKE_WEED = 5;
    public const int WRONG_NUMBA = 6;
    public const int FROG = 7;
    public const int SANIC = 8;
    public const int MTN_DEW = 9;
    public const int GUNS = 10;
    public GameObject[] memesPrefab;

    [HideInInspector]
    public GameObject[][] memesOnTiles;

    List<GameObject> tiles = new List<GameObject>();
    [HideInInspector] public List<GameObject> doritos = new List<GameObject>();
    Dictionary<int, GameObject> memesBoardItems = new Dictionary<int, GameObject>();

    public GameObject borderPrefab;
    public GameObject borderDeletePrefab;
    public GameObject tilePrefab;
    public GameObject memesBoardContainer;
    public GameObject[] memesBoardItemPrefab;
    public GameObject backgroundMemesContainer;
    public GameObject verticalLine;
    public GameObject horizontalLine;

    List<byte> enabledMemes;
    GameObject deleteBoardItem;
    GameObject lastBorder;
    GameObject selectedMemePrefab;
    int selectedMeme = NONE;
    int doritosCount = 1;

    /// <summary>
    /// Set by a press that did not land on chips. Drag and release act only when it is set.
    /// </summary>
    bool isTouched = false;

    public bool isGuns = false; 
    GameObject quickscope = null;

    public void SetUp() {
        game = GameController.instance;
        findAllObjects();
        var position = backgroundMemesContainer.transform.localPosition;
        // Keeps the background layer at the bottom of the view and sized with the camera. A
        // cameraSize of 3 puts it 3 units below center at a scale of 1.
        position.y = -game.cameraSize;
        backgroundMemesContainer.transform.localPosition = position;
        var newScale = game.cameraSize / 3f;
        backgroundMemesContainer.transform.localScale = new Vector3(newScale, newScale, newScale);
        getEnabledMemes();
        createTiles();
        createMemesBoardItems();
    }

    // Update is called once per frame
    void Update () {
        if (game.isConfirmed) return;
        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePosition.z = 0f;
            // Tiles sit on integer coordinates, so rounding picks the nearest cell: (3.4, 1.6)
            // gives (3, 2).
            int x = Mathf.RoundToInt(mousePosition.x);
            int y = Mathf.RoundToInt(mousePosition.y);
            if (Input.GetMouseButton(0)) {
                if (Input.GetMouseButtonDown(0)) {
                    isTouched = true;
                    // Chips are checked before tiles, so a tap on chips collects them instead of
                    // starting a placement.
                    foreach (var d in doritos) {
                        Collider2D collider = d.GetComponent<Collider2D>();
                        if (collider.bounds.Contains(mousePosition)) {
                            game.AddDoritos(doritosCount);
                            game.effects.OnHitMake();
                            d.GetComponent<DoritosChips>().doritos.SetNextChipsPossible();
                            game.AddPoints(doritosCount, d.transform.position);
                            // Returning right after Remove keeps the foreach from going on over a
                            // changed list. Clearing isTouched keeps the release from placing
                            // anything.
                            doritos.Remove(d);
                            Destroy(d);
                            isTouched = false;
                            return;
                        }
                    }
                }
                if (isTouched) {
                    // While the button is held, the crosshair lines follow the cell under the
                    // pointer and hide where PerformClick would reject the cell.
                    if (PerformClick(x, y)) {
                        if (!horizontalLine.activeInHierarchy) {
                            horizontalLine.SetActive(true);
                            verticalLine.SetActive(true);
                        }
                        var position = horizontalLine.transform.position;
                        position.y = y;
                        horizontalLine.transform.position = position;
                        position = verticalLine.transform.position;
                        position.x = x;
                        verticalLine.transform.position = position;
                    } else {
                        if (horizontalLine.activeInHierarchy) {
                            horizontalLine.SetActive(false);
                            verticalLine.SetActive(false);
                        }
                    }
                }

            } else if (Input.GetMouseButtonUp(0) && isTouched) {
                isTouched = false;
                if (horizontalLine.activeInHierarchy) {
                    horizontalLine.SetActive(false);
                    verticalLine.SetActive(false);
                }
                // The tile is chosen by whichever collider contains the release point, not by the
                // rounded cell.
                foreach (var t in tiles) {
                    Collider2D collider = t.GetComponent<Collider2D>();
                    if (collider.bounds.Contains(mousePosition)) {
                        OnTileClick(t);
                        return;
                    }
                }
            }
        }
    }

    private void findAllObjects() {
        // The prefab reference is replaced by an instance parented to the camera, so the
        // background moves with the view.
        backgroundMemesContainer = Instantiate(backgroundMemesContainer, Camera.main.transform);
        backgroundMemesContainer.transform.localPosition = new Vector3(0, 2, 10);
        deleteBoardItem = GameObject.Find("DeleteBoardItem");
        deleteBoardItem.GetComponent<Button>().onClick.AddListener(() => SelectMeme(REMOVE));
    }

    private void getEnabledMemes() {
        enabledMemes = CommonController.instance.enabledMemes;
        // An enabled Doritos background doubles the chips per tap.
        if (CommonController.instance.enabledMemesBackground.Contains(EffectsController.DORITOS)) {
            doritosCount = 2;
        }
    }

    private void createTiles() {
        for (int j = 0; j < GameController.HEIGHT; j++) {
            for (int i = 0; i < GameController.WIDTH; i++) {
                // Tile (i, j) sits at world position (i, j), which the casts in OnTileClick and
                // OnMemeDeath rely on.
                GameObject tile = Instantiate(tilePrefab, new Vector3(i, j), Quaternion.identity);
                tiles.Add(tile);
            }
        }
        memesOnTiles = new GameObject[GameController.WIDTH][];
        for (int i = 0; i < GameController.WIDTH; i++) {
            memesOnTiles[i] = new GameObject[GameController.HEIGHT];
        }
    }

    private void createMemesBoardItems() {
        int i = 0;
        Vector2 sizeDelta = memesBoardContainer.GetComponent<RectTransform>().sizeDelta;
        // The container gets 100 units of height per enabled meme so it fits every item.
        sizeDelta.y = enabledMemes.Count * 100;
        memesBoardContainer.GetComponent<RectTransform>().sizeDelta = sizeDelta;
        foreach (var id in enabledMemes) {
            GameObject memesBoardItem = Instantiate(memesBoardItemPrefab[id], Vector3.zero, Quaternion.identity);
            memesBoardItem.transform.SetParent(memesBoardContainer.transform, false);
            // Items are centered 100 apart, starting at -50. The third one (i = 2) sits at y =
            // -250.
            memesBoardItem.transform.localPosition = new Vector3(80, -50 - 100 * i, 0);
            memesBoardItem.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 100);
            // A copy per item for the listener, so each button passes its own id.
            int itemId = id;
            memesBoardItem.GetComponent<Button>().onClick.AddListener(() => SelectMeme(itemId));
            // Keyed by meme id. An id repeated in enabledMemes would make Add throw.
            memesBoardItems.Add(itemId, memesBoardItem);
            i++;
        }
    }

    public void SelectMeme(int id) {
        // Choosing the current selection again toggles it off and hides any quickscope preview.
        if (selectedMeme == id) {
            if (selectedMeme == QUICKSCOPE) {
                quickscope.GetComponent<Quickscope>().Hide();
                quickscope = null;
            }
            DestroyLastBorder();
            CommonController.instance.OnHitUIMake();
            return;
        }
        // REMOVE keeps the old prefab; only meme ids pick a prefab.
        if (id >= 0) selectedMemePrefab = memesPrefab[id];
        if (lastBorder != null) {
            Destroy(lastBorder);
        }
        GameObject prefab = borderPrefab;
        if (id == REMOVE) prefab = borderDeletePrefab;
        lastBorder = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        if (id == REMOVE) lastBorder.transform.SetParent(GameObject.Find("DeleteBoardItem").transform, false);
        if (id >= 0) {
            // The border sits on the chosen button and follows its animation. The rotation layer
            // is turned off for a button that is not rotated, and the offset keeps the two in
            // step.
            lastBorder.transform.SetParent(memesBoardItems[id].transform, false);
            AnimatedMemesButton ans = memesBoardItems[id].GetComponent<AnimatedMemesButton>();
            Animator animator = lastBorder.GetComponent<Animator>();
            if (!ans.isRotated) animator.SetLayerWeight(1, 0f);
            animator.SetFloat("Offset", ans.animationOffset);
        }
        CommonController.instance.OnHitUIMake();
        // Selecting quickscope creates its preview in the background layer right away, and
        // OnTileClick moves it later.
        if (id == QUICKSCOPE) {
            quickscope = Instantiate(selectedMemePrefab, Vector3.zero, Quaternion.identity);
            quickscope.transform.SetParent(backgroundMemesContainer.transform, false);
            quickscope.transform.localPosition = new Vector3(0, -2, 0);
        }
        // Switching from quickscope to anything else hides the old preview. This check needs the
        // old selectedMeme, so it runs before that field is overwritten.
        if (selectedMeme == QUICKSCOPE && id != QUICKSCOPE) {
            quickscope.GetComponent<Quickscope>().Hide();
            quickscope = null;
        }
        selectedMeme = id;
    }

    /// <summary>
    /// Clears the border and the selection, but leaves any quickscope preview where it is.
    /// </summary>
    public void DestroyLastBorder() {
        if (lastBorder != null) {
            Destroy(lastBorder);
            lastBorder = null;
        }
        selectedMeme = NONE;
        selectedMemePrefab = null;
    }

    private bool PerformClick(int x, int y) {
        // Accepts columns 0 to 8 and rows 0 to 4. When nothing is selected, every cell is
        // rejected.
        if (selectedMeme == NONE || x < 0 || x > 8 || y < 0 || y > 4) {
            return false;
        }
        // REMOVE needs an occupied cell and grid memes need an empty one. Quickscope, smoke weed,
        // wrong numba, sanic and guns accept any cell in range. With Wally selected, an occupied
        // cell returns false and the lines hide.
        switch (selectedMeme) {
        case REMOVE:
            if (memesOnTiles[x][y] != null) {
                return true;
            }
            return false;
        case DORITOS:
        case DOGE:
        case BEARD:
        case WALLY:
        case FROG:
        case MTN_DEW:
            if (memesOnTiles[x][y] == null) {
                return true;
            }
            return false;
        default:
            return true;
        }
    }

    public void OnTileClick(GameObject tile) {
        if (selectedMeme == NONE) return;
        // Tiles sit at whole numbers, so the casts give the cell exactly.
        int x = (int)tile.transform.position.x;
        int y = (int)tile.transform.position.y;
        GameObject memeObject = memesOnTiles[x][y];
        switch (selectedMeme) {
        // Grid memes take an empty cell and get the same 5 minus row sorting order as enemies in
        // that lane. They are then recorded in memesOnTiles. An occupied cell returns before any
        // cost is charged.
        case DORITOS:
            if (memeObject == null) {
                memeObject = Instantiate(selectedMemePrefab, tile.transform.position, Quaternion.identity);
                memeObject.GetComponent<SpriteRenderer>().sortingOrder = 5 - y;
                memesOnTiles[x][y] = memeObject;
            } else {
                return;
            }
            break;
        case DOGE:
            if (memeObject == null) {
                memeObject = Instantiate(selectedMemePrefab, tile.transform.position, Quaternion.identity);
                memeObject.GetComponent<SpriteRenderer>().sortingOrder = 5 - y;
                memesOnTiles[x][y] = memeObject;
            } else {
                return;
            }
            break;
        case BEARD:
            if (memeObject == null) {
                memeObject = Instantiate(selectedMemePrefab, tile.transform.position, Quaternion.identity);
                memeObject.GetComponent<SpriteRenderer>().sortingOrder = 5 - y;
                memesOnTiles[x][y] = memeObject;
            } else {
                return;
            }
            break;
        case WALLY:
            if (memeObject == null) {
                memeObject = Instantiate(selectedMemePrefab, tile.transform.position, Quaternion.identity);
                memeObject.GetComponent<SpriteRenderer>().sortingOrder = 5 - y;
                memesOnTiles[x][y] = memeObject;
            } else {
                return;
            }
            break;
        case QUICKSCOPE:
            // Quickscope only moves its preview to the cell.
            quickscope.GetComponent<Quickscope>().SetPosition(x, y);
            break;
        case SMOKE_WEED:
            // Background memes go into the background layer and are not recorded on the grid.
            memeObject = Instantiate(selectedMemePrefab, Vector3.zero, Quaternion.identity);
            memeObject.transform.SetParent(backgroundMemesContainer.transform, false);
            break;
        case WRONG_NUMBA:
            memeObject = Instantiate(selectedMemePrefab, Vector3.zero, Quaternion.identity);
            memeObject.transform.SetParent(backgroundMemesContainer.transform, false);
            break;
        case FROG:
            if (memeObject == null) {
                memeObject = Instantiate(selectedMemePrefab, tile.transform.position, Quaternion.identity);
                memeObject.GetComponent<SpriteRenderer>().sortingOrder = 5 - y;
                memesOnTiles[x][y] = memeObject;
            } else {
                return;
            }
            break;
        case SANIC:
            // Sanic starts half a tile left of the cell and is not recorded, so it never blocks
            // the cell.
            memeObject = Instantiate(selectedMemePrefab, new Vector3(x - 0.5f, y), Quaternion.identity);
            memeObject.GetComponent<SpriteRenderer>().sortingOrder = 5 - y;
            break;
        case MTN_DEW:
            if (memeObject == null) {
                memeObject = Instantiate(selectedMemePrefab, tile.transform.position, Quaternion.identity);
                memeObject.GetComponent<SpriteRenderer>().sortingOrder = 5 - y;
                memesOnTiles[x][y] = memeObject;
            } else {
                return;
            }
            break;
        case GUNS:
            memeObject = Instantiate(selectedMemePrefab, Vector3.zero, Quaternion.identity);
            memeObject.transform.SetParent(backgroundMemesContainer.transform, false);
            break;
        case REMOVE:
            // Remove frees the cell and returns before the cost step, so deleting costs nothing.
            memesOnTiles[x][y] = null;
            Destroy(memeObject);
            DestroyLastBorder();
            game.effects.OnHitMake();
            return;
        }
        // Every placement that reaches here is charged the button's cost and calls setNextEnable
        // on that button, then the selection clears.
        BoardItem bi = memesBoardItems[selectedMeme].GetComponent<BoardItem>();
        game.AddDoritos(-bi.cost);
        bi.setNextEnable();
        DestroyLastBorder();
        game.effects.OnHitMake();
    }

	public void OnMemeDeath(GameObject meme) {
		OnMemeDeath (meme, true);
	}

	/// <summary>
	/// Passing false for destroyObject frees the cell but leaves the object to the caller.
	/// </summary>
	public void OnMemeDeath(GameObject meme, bool destroyObject) {
		// The cell comes from the meme's position, truncated to whole numbers.
		int x = (int)meme.transform.position.x;
		int y = (int)meme.transform.position.y;
		memesOnTiles[x][y] = null;
		if (destroyObject) Destroy(meme);
	}

    void OnDestroy () {
        foreach (var tile in tiles) {
            Destroy(tile);
        }
        for (int i = 0; i < GameController.WIDTH; i++) {
            for (int j = 0; j < GameController.HEIGHT; j++) {
                if (memesOnTiles[i][j] != null) {
                    Destroy(memesOnTiles[i][j]);
                    memesOnTiles[i][j] = null;
                }
            }
        }
        var doritosArray = GameObject.FindGameObjectsWithTag("DoritosChips");
        foreach(GameObject chips in doritosArray)
            Destroy(chips);
        // Destroying the container also removes the background memes and the quickscope preview
        // parented under it.
        Destroy(backgroundMemesContainer);
    }
}
