using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The object that the scene holds first: keeps the player's store, the memes that it enables, and
/// switches between the menu and the game.
/// </summary>
public class CommonController : MonoBehaviour {
  public static CommonController instance;

  public GameObject menuPrefab;
  public GameObject gamePrefab;
  public GoogleAnalyticsV4 analytics;
  // The MenuMeme name that enables each board meme (by MemesController id) and each background meme
  // (by EffectsController id); an empty name means the meme is free.
  public string[] memesNames;
  public string[] memesBackgroundNames;

  [HideInInspector] public Store store;
  [HideInInspector] public List<byte> enabledMemes;
  [HideInInspector] public List<byte> enabledMemesBackground;
  [HideInInspector] public MenuController menuController;

  GameObject menu;

  public class Store {
    public long score;
    public int maxRound;
    public Dictionary<string, byte> memes = new Dictionary<string, byte>();
  }

  void Awake() {
    instance = this;
    store = new Store();
    store.score = long.Parse(PlayerPrefs.GetString("score", "0"));
    store.maxRound = PlayerPrefs.GetInt("maxRound", 0);
    foreach (var memeName in PlayerPrefs.GetString("memes", "").Split(',')) {
      if (memeName != "") {
        store.memes[memeName] = 1;
      }
    }
    RefreshMemes();
  }

  void Start() {
    CreateMenu();
  }

  public void saveStore() {
    PlayerPrefs.SetString("score", store.score.ToString());
    PlayerPrefs.SetInt("maxRound", store.maxRound);
    var owned = new List<string>();
    foreach (var meme in store.memes) {
      if (meme.Value == 1) {
        owned.Add(meme.Key);
      }
    }
    PlayerPrefs.SetString("memes", string.Join(",", owned));
  }

  public void RefreshMemes() {
    enabledMemes = getEnabled(memesNames);
    enabledMemesBackground = getEnabled(memesBackgroundNames);
  }

  List<byte> getEnabled(string[] names) {
    var ids = new List<byte>();
    for (int id = 0; id < names.Length; id++) {
      byte value;
      if (names[id] == "" || store.memes.TryGetValue(names[id], out value) && value == 1) {
        ids.Add((byte)id);
      }
    }
    return ids;
  }

  public void CreateMenu() {
    menu = Instantiate(menuPrefab);
    menuController = menu.GetComponent<MenuController>();
    menuController.OnStart();
    analytics.LogScreen("Menu screen");
  }

  public void StartGame() {
    Destroy(menu);
    Instantiate(gamePrefab);
  }

  public void OnHitUIMake() {
    GetComponent<AudioSource>().Play();
  }

  public void ReportScore() {
    Social.ReportScore(store.score, GPGSIds.leaderboard_high_scores, (success) => { });
    Social.ReportScore(store.maxRound, GPGSIds.leaderboard_max_level, (success) => { });
  }
}
