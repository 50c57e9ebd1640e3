/*
 * Manages the UI canvas named "CanvasUniq". It spawns random text labels on a timer that shortens
 * as chaos rises, floating "+N" labels from world points, and a confirmation overlay. SetUp
 * resizes the canvas to the world's aspect and sets the ±45% area that random positions are drawn
 * from; before SetUp runs, those limits are 1000 and 550. OnDestroy clears everything spawned onto
 * the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextController : MonoBehaviour {
  public GameObject plusTextPrefab;
  public GameObject randomTextPrefab;
  public GameObject confirmedUIPrefab;

  GameObject confirmedUI;
  GameObject canvas;
  Vector2 canvasSize;

  string[] random = {
    "SAMPLE TEXT",
    "GONE TOO FAR",
    "U WOT M8",
    "DAMN SON",
    "WTF",
    "LEL",
    "KEK",
    "OH SHIET",
    "M89",
    "GET REKT",
    "RECTED",
    "CONFIRM?",
    "SMOKE",
    "WEED",
    "K M8",
    "1v1 FAGGT",
    "420",
    "NOSCOPE",
    "360",
    "LUL",
    "SKILL",
    "#SWAG",
    "lmao",
  };

  float timeToNextSpawn = 2;
  float randomX = 1000;
  float randomY = 550;

  void Awake() {
    canvas = GameObject.Find("CanvasUniq");
  }

  void Update() {
    timeToNextSpawn -= Time.deltaTime;
    // Above chaos 0.2 the base shrinks as 0.6/chaos: chaos 0.5 gives a base of 1.2 and an interval
    // of 1.2–3 s. Otherwise the interval is 2–5 s.
    if (timeToNextSpawn < 0) {
      var baseSpawnTime = 0.6f;
      var chaos = GameController.instance.effects.chaosValue;
      if (chaos > 0.2f) {
        baseSpawnTime =  1 / chaos * baseSpawnTime;
      } else {
        baseSpawnTime = 2;
      }
      timeToNextSpawn = Random.Range(baseSpawnTime, baseSpawnTime * 2.5f);
      spawnText();
    }
  }

  public void SetUp() {
    var worldSize = GameController.instance.worldSize;
    var rt = canvas.GetComponent<RectTransform>();
    // scale is 1 at camera size 3. For a 16:9 world, 16/9 × 9/16 = 1, so the width is 2133 ×
    // scale. The height is the canvas's current height multiplied by scale.
    var scale = GameController.instance.cameraSize / 3;
    var sizeX = worldSize.x / worldSize.y * 9f / 16f * 2133;
    rt.sizeDelta = new Vector2(sizeX * scale, rt.sizeDelta.y * scale);
    canvasSize = rt.sizeDelta;
    randomX = canvasSize.x * 0.45f;
    randomY = canvasSize.y * 0.45f;
  }

  public void plusText(int count, Vector3 from) {
    var pos = getRandomValues();
    var gob = Instantiate(plusTextPrefab, Vector3.zero,
      Quaternion.identity);
    gob.transform.SetParent(canvas.transform, false);
    // Viewport coordinates run from 0 to 1. Subtracting 0.5 and scaling by canvasSize centres
    // them: x 0.75 on a 2133-wide canvas gives about 533.
    var pt = (Vector2) Camera.main.WorldToViewportPoint(from);
    gob.GetComponent<RectTransform>().anchoredPosition
      = new Vector2((pt.x - 0.5f) * canvasSize.x,
        (pt.y - 0.5f) * canvasSize.y);
    // Adds a random tilt of up to ±30 degrees.
    gob.GetComponent<RectTransform>().rotation = Quaternion.Euler(0,0,pos.z);
    gob.GetComponent<PlusTextContainer>().SetPosition(
      new Vector3(pos.x, pos.y, 0));
    gob.transform.Find("Text").GetComponent<Text>().text = "+" + count;
  }

  public void spawnText() {
    var textString = random[Random.Range(0, random.Length)];
    spawnText(textString);
  }

  public GameObject spawnText(string textString) {
    var pos = getRandomValues();
    var gob = Instantiate(randomTextPrefab,
      new Vector3(pos.x, pos.y, 0), Quaternion.Euler(0,0,pos.z));
    var text = gob.transform.Find("Text").GetComponent<Text>();
    text.text = textString;
    // With worldPositionStays false, the random values become the position relative to the canvas.
    gob.GetComponent<RectTransform>().SetParent(canvas.transform, false);
    // Animation speed rises with chaos: 1.5 at chaos 0 and 3 at chaos 1.
    text.GetComponent<Animator>().SetFloat("ColoredSpeedMultiplier",
      (GameController.instance.effects.chaosValue + 1) * 1.5f);
    Destroy(gob, Random.Range(10f, 14f));
    return gob;
  }

  public void spawnConfirmText() {
    // Kept in confirmedUI so OnDestroy can remove it.
    confirmedUI = Instantiate(confirmedUIPrefab,
      Camera.main.transform, false);
    confirmedUI.GetComponent<RectTransform>().sizeDelta = canvasSize;
  }

  void OnDestroy() {
    if (canvas) {
      foreach (Transform tr in canvas.transform) {
        if (tr.gameObject) {
          Destroy(tr.gameObject);
        }
      }
    }
    Destroy(confirmedUI);
  }

  Vector3 getRandomValues() {
    var x = Random.Range(-randomX, randomX);
    var y = Random.Range(-randomY, randomY);
    var z = Random.Range(-30f, 30f);
    return new Vector3(x, y, z);
  }
}
