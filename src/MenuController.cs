/*
 * Runs the main menu. Start wires the Play, Memes and Leaders buttons, which it finds by name.
 * OnStart fills the score and max-round labels. The memes submenu opens and closes over the main
 * menu through Animator triggers. isMemesMenuTransition is set for the 0.25 s close coroutine, and
 * while it is set the Memes button, the back button and Escape cannot act again until the memes
 * canvas is hidden. Scores are read from CommonController.instance.store and written to whichever
 * labels are currently cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
  public GameObject mainMenuCanvas;
  public GameObject memesMenuCanvas;

  /// <summary>
  /// OnStart caches this label, so it is null until then, and SetScore skips it while it is null.
  /// </summary>
  Text menuScore;
  /// <summary>
  /// This is set while the memes menu is open and cleared when closing starts, so SetScore writes
  /// it only while that menu is showing.
  /// </summary>
  Text memesScore;

  bool isMemesMenuTransition;

  void Start() {
    var cam = Camera.main;
    cam.orthographicSize = 3.1f;

    var playBtn = GameObject.Find("Play");
    playBtn.GetComponent<Button>().onClick.AddListener(() => {
      CommonController.instance.StartGame();
    });
    var memesBtn = GameObject.Find("Memes");
    memesBtn.GetComponent<Button>().onClick.AddListener(() => {
      if (!isMemesMenuTransition) {
        OpenMemesMenu();
      }
    });
    var leadersBtn = GameObject.Find("Leaders");
    leadersBtn.GetComponent<Button>().onClick.AddListener(() => {
      OpenLeaderboard();
    });
  }

  /// <summary>
  /// This must run once the objects named "Score" and "MaxRound" exist; before it runs, SetScore
  /// has no main-menu label to update.
  /// </summary>
  public void OnStart() {
    menuScore = GameObject.Find("Score").GetComponent<Text>();
    SetScore();

    var maxRound = GameObject.Find("MaxRound").GetComponent<Text>();
    maxRound.text = "MAX LEVEL: X" + CommonController.instance.store.maxRound;
  }
  
  void Update() {
    // Android back button
    if (Input.GetKeyDown(KeyCode.Escape)) {
      // Escape backs out of the memes menu, or quits the application from the main menu; during
      // the close transition it does nothing.
      if (memesMenuCanvas.gameObject.activeInHierarchy) {
        if (!isMemesMenuTransition) CloseMemesMenu();
      } else {
        Application.Quit();
      }
    }
  }

  public void OpenMemesMenu() {
    // Switch menus
    memesMenuCanvas.gameObject.SetActive(true);
    var tr = mainMenuCanvas.transform;
    tr.Find("Top").GetComponent<Animator>().SetTrigger("Fade");
    tr.Find("Bottom").GetComponent<Animator>().SetTrigger("Fade");
    // Click
    CommonController.instance.OnHitUIMake();
    // Set up
    var trTop = memesMenuCanvas.transform.Find("TopPanel");
    var backBtn = trTop.Find("Back").GetComponent<Button>();
    // This runs on every open, so listeners are cleared first; otherwise each open would add
    // another close handler to the same button.
    backBtn.onClick.RemoveAllListeners();
    backBtn.onClick.AddListener(() => {
      if (!isMemesMenuTransition) {
        CloseMemesMenu();
      }
      CommonController.instance.OnHitUIMake();
    });
    memesScore = trTop.Find("Score").GetComponent<Text>();
    memesScore.text = "" + CommonController.instance.store.score;
    // Analytics
    CommonController.instance.analytics.LogScreen("Memes menu screen");
  }

  public void CloseMemesMenu() {
    isMemesMenuTransition = true;
    StartCoroutine(closeMemesMenuCoroutine());
  }

  /// <summary>
  /// All fade and appear triggers fire at once, then the coroutine waits 0.25 s before deactivating
  /// the memes canvas so the fade can play. The flag is cleared only after the canvas is hidden.
  /// </summary>
  System.Collections.IEnumerator closeMemesMenuCoroutine() {
    // Unsets
    memesScore = null;
    // Switch menus
    memesMenuCanvas.transform.Find("MemesPanel").GetComponent<Animator>()
      .SetTrigger("Fade");
    memesMenuCanvas.transform.Find("TopPanel").GetComponent<Animator>()
      .SetTrigger("Fade");
    mainMenuCanvas.transform.Find("Top").GetComponent<Animator>()
      .SetTrigger("Appear");
    mainMenuCanvas.transform.Find("Bottom").GetComponent<Animator>()
      .SetTrigger("Appear");
    // Actions
    CommonController.instance.RefreshMemes();
    // Analytics
    CommonController.instance.analytics.LogScreen("Menu screen");
    // Hide parts of UI
    yield return new WaitForSeconds(0.25f);
    memesMenuCanvas.gameObject.SetActive(false);
    isMemesMenuTransition = false;
  }

  public void OpenLeaderboard() {
    CommonController.instance.OnHitUIMake();
    // Both paths report the score before showing the leaderboard. When the user is not signed in,
    // this happens in the Authenticate callback and is skipped if sign-in fails. The screen is
    // logged right away either way, even while authentication is still pending.
    if (Social.localUser.authenticated) {
      CommonController.instance.ReportScore();
      Social.ShowLeaderboardUI();
    } else {
      Social.localUser.Authenticate(
        (success) => {
          if (!success) return;
          CommonController.instance.ReportScore();
          Social.ShowLeaderboardUI();
      });
    }
    // Analytics
    CommonController.instance.analytics.LogScreen("Leaderboard screen");
  }

  /// <summary>
  /// The main label shows "SCORE: " plus the value; the memes label shows the bare number.
  /// </summary>
  public void SetScore() {
    if (menuScore != null) {
      menuScore.text = "SCORE: " + CommonController.instance.store.score;
    }
    if (memesScore != null) {
      memesScore.text = "" + CommonController.instance.store.score;
    }
  }

  public bool isMainMenuShow() {
    return mainMenuCanvas.activeInHierarchy;
  }
}
