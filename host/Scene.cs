using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that the engine would load: the camera, the canvas, the
/// CommonController and every prefab that the scripts take, with blank placeholder sprites.
/// </summary>
public static class Scene {
  const int MEMES_LAYER = 8;
  const int ENEMIES_LAYER = 9;
  const int WEAPONS_LAYER = 10;

  static Transform prefabs;

  // The board memes by MemesController id, each with its cost on the board and in the memes menu;
  // the first three are free.
  static readonly string[] memes = { "Doritos", "Doge", "Beard", "Wally", "Quickscope", "SmokeWeed", "WrongNumba", "Frog", "Sanic", "MtnDew", "Guns" };
  static readonly int[] costs = { 3, 5, 3, 10, 15, 12, 20, 8, 10, 12, 25 };
  static readonly int[] menuCosts = { 0, 0, 0, 300, 1000, 800, 1200, 400, 600, 700, 1500 };
  // The background memes by EffectsController id, each bought in the memes menu.
  public static readonly string[] backgroundMemes = { "Yolooo", "Granma", "WallyBackground", "FrogBackground", "MtnDewBackground", "Reporter", "Kid",
    "Brother", "DoritosBackground", "Approved", "Chicken", "Cowboy", "DatBoi", "Pizza", "RedDance", "SaxGuy", "SnoopDogg", "Twerk",
    "WomanDance", "JohnCena", "Bill", "Gaben", "Dog" };

  public static void Build() {
    Engine.Reset();
    prefabs = make("Prefabs", null).transform;

    var cameraHolder = make("CameraHolder", null);
    var camera = make("Main Camera", cameraHolder.transform, typeof(Camera), typeof(MainCamera), typeof(Animator));
    camera.tag = "MainCamera";
    cameraHolder.SetActive(true);
    var canvas = make("CanvasUniq", null, typeof(RectTransform), typeof(Canvas));
    canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(2133, 1200);
    canvas.SetActive(true);

    var common = make("CommonController", null, typeof(CommonController), typeof(GoogleAnalyticsV4), typeof(AudioSource));
    var commonController = common.GetComponent<CommonController>();
    commonController.analytics = common.GetComponent<GoogleAnalyticsV4>();
    common.GetComponent<AudioSource>().clip = clip("Click", 0.2f);
    commonController.menuPrefab = menu();
    commonController.gamePrefab = game();
    commonController.memesNames = Array.ConvertAll(memes, name => Array.IndexOf(memes, name) < 3 ? "" : name);
    commonController.memesBackgroundNames = backgroundMemes;
    common.SetActive(true);
    // The first frame makes the menu, the second starts it.
    Engine.Tick(Host.FRAME);
    Engine.Tick(Host.FRAME);
  }

  // Objects are built inactive, so that no Awake runs before their fields are set; a child is
  // active in itself and wakes with its parent.
  static GameObject make(string name, Transform parent, params Type[] components) {
    var go = new GameObject(name, Array.FindAll(components, type => type == typeof(RectTransform)));
    go.SetActive(false);
    go.transform.SetParent(parent, false);
    foreach (var type in components) {
      if (type != typeof(RectTransform)) {
        go.AddComponent(type);
      }
    }
    go.SetActive(parent != null);
    return go;
  }

  static GameObject prefab(string name, params Type[] components) {
    return make(name, prefabs, components);
  }

  // A blank placeholder sprite of the given size, with a box collider of the same size if it has one.
  static GameObject sprite(string name, float width, float height, int layer, params Type[] components) {
    var go = prefab(name, components);
    go.AddComponent<SpriteRenderer>().size = new Vector2(width, height);
    if (go.GetComponent<Collider2D>()) {
      go.GetComponent<Collider2D>().size = new Vector2(width, height);
    }
    go.layer = layer;
    return go;
  }

  static GameObject animated(string name, float stateLength, params Type[] components) {
    var go = sprite(name, 1, 1, 0, components);
    go.AddComponent<Animator>().stateLength = stateLength;
    return go;
  }

  static AudioClip clip(string name, float seconds) {
    return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
  }

  static GameObject sound(string name, float seconds) {
    var go = prefab(name, typeof(AudioSource));
    go.GetComponent<AudioSource>().clip = clip(name, seconds);
    return go;
  }

  static GameObject text(string name, Transform parent, string value, params Type[] components) {
    var go = make(name, parent, components);
    go.AddComponent<Text>().text = value;
    return go;
  }

  static GameObject button(string name, Transform parent, params Type[] components) {
    var go = make(name, parent, components);
    go.AddComponent<Button>();
    return go;
  }

  static GameObject menu() {
    var menu = prefab("Menu", typeof(MenuController));
    var controller = menu.GetComponent<MenuController>();
    var main = make("MainMenuCanvas", menu.transform, typeof(RectTransform), typeof(Canvas));
    var top = make("Top", main.transform, typeof(RectTransform), typeof(Animator));
    text("Score", top.transform, "", typeof(RectTransform));
    text("MaxRound", top.transform, "", typeof(RectTransform));
    var bottom = make("Bottom", main.transform, typeof(RectTransform), typeof(Animator));
    button("Play", bottom.transform, typeof(RectTransform));
    button("Memes", bottom.transform, typeof(RectTransform));
    button("Leaders", bottom.transform, typeof(RectTransform));
    var soundButton = button("SoundButton", bottom.transform, typeof(RectTransform), typeof(SoundButton));
    soundButton.GetComponent<SoundButton>().off = text("Off", soundButton.transform, "SOUND OFF", typeof(RectTransform));

    var memesMenu = make("MemesMenuCanvas", menu.transform, typeof(RectTransform), typeof(Canvas));
    var topPanel = make("TopPanel", memesMenu.transform, typeof(RectTransform), typeof(Animator));
    button("Back", topPanel.transform, typeof(RectTransform));
    text("Score", topPanel.transform, "", typeof(RectTransform));
    var memesPanel = make("MemesPanel", memesMenu.transform, typeof(RectTransform), typeof(Animator));
    for (int id = 3; id < memes.Length; id++) {
      menuMeme(memesPanel.transform, memes[id], menuCosts[id]);
    }
    foreach (var name in backgroundMemes) {
      menuMeme(memesPanel.transform, name, 250);
    }
    memesMenu.SetActive(false);
    controller.mainMenuCanvas = main;
    controller.memesMenuCanvas = memesMenu;
    return menu;
  }

  static void menuMeme(Transform panel, string name, int cost) {
    var menuMeme = text(name, panel, name + " " + cost, typeof(RectTransform), typeof(Button), typeof(MenuMeme)).GetComponent<MenuMeme>();
    menuMeme.memeName = name;
    menuMeme.cost = cost;
  }

  static GameObject game() {
    var game = prefab("Game", typeof(GameController), typeof(MemesController), typeof(EffectsController), typeof(TextController),
      typeof(IlluminatiController), typeof(SoundController), typeof(AudioSource));
    var gameController = game.GetComponent<GameController>();
    gameController.memesMask = 1 << MEMES_LAYER;
    gameController.enemiesMask = 1 << ENEMIES_LAYER;
    gameController.weaponsMask = 1 << WEAPONS_LAYER;
    gameController.gameCanvas = gameCanvas();
    gameController.confirm = sprite("Confirm", 0.3f, 5, 0, typeof(Collider2D), typeof(Confirm));
    game.GetComponent<SoundController>().main = new[] { clip("Music1", 90), clip("Music2", 120) };

    var memesController = game.GetComponent<MemesController>();
    memesController.memesPrefab = memePrefabs();
    memesController.memesBoardItemPrefab = Array.ConvertAll(memes, boardItem);
    memesController.borderPrefab = make("Border", prefabs, typeof(RectTransform), typeof(Animator));
    memesController.borderDeletePrefab = make("BorderDelete", prefabs, typeof(RectTransform), typeof(Animator));
    memesController.tilePrefab = sprite("Tile", 1, 1, 0, typeof(Collider2D));
    memesController.backgroundMemesContainer = prefab("BackgroundMemes");
    memesController.horizontalLine = make("HorizontalLine", game.transform, typeof(SpriteRenderer));
    memesController.verticalLine = make("VerticalLine", game.transform, typeof(SpriteRenderer));
    memesController.horizontalLine.SetActive(false);
    memesController.verticalLine.SetActive(false);

    var effects = game.GetComponent<EffectsController>();
    effects.memesPrefabs = Array.ConvertAll(backgroundMemes, backgroundMeme);
    effects.explosion2Prefab = animated("Fire", 4, typeof(BackgroundMeme));
    effects.explosion2Prefab.GetComponent<SpriteRenderer>().size = new Vector2(4, 3);
    effects.explosion2Prefab.GetComponent<BackgroundMeme>().multiplier = 1;
    effects.fireParticlePrefab = animated("FireParticle", 4, typeof(BackgroundMeme));
    effects.fireParticlePrefab.GetComponent<BackgroundMeme>().multiplier = 1;
    effects.hit = sound("Hit", 0.3f);
    effects.hit.AddComponent<Hit>();
    effects.reactionShortPrefab = reactions("ReactionShort", 3, 1);
    effects.reactionLongPrefab = reactions("ReactionLong", 5, 4);
    effects.coloredMaskPrefab = sprite("ColoredMask", 4, 2.25f, 0, typeof(ColoredMask));
    effects.vignettingMaskPrefab = sprite("VignettingMask", 4, 2.25f, 0, typeof(VignettingMask));
    effects.sparksPrefab = animated("Sparks", 0.5f);
    effects.sparksLargePrefab = animated("SparksLarge", 0.5f);
    effects.partsPrefab = animated("Parts", 0.5f);
    effects.sparksDustPrefab = sprite("SparksDust", 4, 4, 0, typeof(ParallaxBackground));
    effects.sparksDustPrefab.GetComponent<ParallaxBackground>().scrollSpeed = 0.5f;
    effects.sparksDustPrefab.GetComponent<ParallaxBackground>().tileSizeZ = 4;
    effects.smokePrefab = sprite("Smoke", 4, 4, 0);

    var texts = game.GetComponent<TextController>();
    texts.plusTextPrefab = make("PlusText", prefabs, typeof(RectTransform), typeof(PlusTextContainer));
    text("Text", texts.plusTextPrefab.transform, "", typeof(RectTransform), typeof(Animator), typeof(PlusText));
    texts.randomTextPrefab = make("RandomText", prefabs, typeof(RectTransform));
    text("Text", texts.randomTextPrefab.transform, "", typeof(RectTransform), typeof(Animator));
    texts.confirmedUIPrefab = make("ConfirmedUI", prefabs, typeof(RectTransform));
    text("Text", texts.confirmedUIPrefab.transform, "CONFIRMED", typeof(RectTransform));

    var illuminaties = game.GetComponent<IlluminatiController>();
    illuminaties.illuminatiPrefab = sprite("Illuminati", 0.6f, 0.8f, ENEMIES_LAYER, typeof(Collider2D), typeof(Illuminati));
    illuminaties.illuminatiPrefab.tag = "Illuminati";
    illuminaties.illuminatiPrefab.GetComponent<Illuminati>().explosionPrefab = animated("Explosion", 0.5f, typeof(Explosion));
    make("Illuminati", illuminaties.illuminatiPrefab.transform, typeof(SpriteRenderer), typeof(Animator));
    illuminaties.capPrefab = animated("Cap", 1, typeof(Protection));
    illuminaties.glassPrefab = animated("Glass", 1, typeof(Protection));
    illuminaties.jointPrefab = animated("Joint", 1, typeof(Protection));
    illuminaties.gunPrefab = animated("Gun", 1, typeof(Gun));
    illuminaties.gunPrefab.tag = "Gun";
    illuminaties.gunPrefab.GetComponent<Gun>().gunFirePrefab = animated("GunFire", 0.3f);
    return game;
  }

  static GameObject gameCanvas() {
    var canvas = make("GameCanvas", prefabs, typeof(RectTransform), typeof(Canvas));
    var topPanel = make("TopPanel", canvas.transform, typeof(RectTransform));
    var panel = make("Panel", topPanel.transform, typeof(RectTransform));
    text("DoritosCounter", panel.transform, "", typeof(RectTransform));
    text("PointsCounter", topPanel.transform, "", typeof(RectTransform), typeof(Animator));
    text("RoundCounter", topPanel.transform, "", typeof(RectTransform));
    var board = make("MemesBoard", canvas.transform, typeof(RectTransform));
    make("MemesBoardContainer", board.transform, typeof(RectTransform));
    button("DeleteBoardItem", canvas.transform, typeof(RectTransform));
    return canvas;
  }

  static GameObject boardItem(string name) {
    var item = make(name, prefabs, typeof(RectTransform), typeof(Button), typeof(Animator), typeof(AnimatedMemesButton), typeof(BoardItem));
    item.GetComponent<BoardItem>().cost = costs[Array.IndexOf(memes, name)];
    return item;
  }

  // A meme on the grid: on the memes layer, with the health that the Illuminati hit.
  static GameObject gridMeme(string name, params Type[] components) {
    var go = sprite(name, 0.8f, 0.8f, MEMES_LAYER, components);
    go.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
    go.AddComponent<Animator>();
    go.AddComponent<Meme>();
    return go;
  }

  static GameObject weapon(string name, params Type[] components) {
    var go = sprite(name, 0.2f, 0.2f, WEAPONS_LAYER, components);
    go.AddComponent<Collider2D>().size = new Vector2(0.2f, 0.2f);
    return go;
  }

  static GameObject[] memePrefabs() {
    var doritos = gridMeme("Doritos", typeof(Doritos));
    var chips = sprite("DoritosChips", 0.4f, 0.4f, 0, typeof(Collider2D), typeof(DoritosChips));
    chips.tag = "DoritosChips";
    doritos.GetComponent<Doritos>().chipsPrefab = chips;
    var doge = gridMeme("Doge", typeof(Frog));
    doge.GetComponent<Frog>().jointWeaponPrefab = weapon("Bullet", typeof(Weapon));
    doge.GetComponent<Frog>().timeToNextAttack = 1.5f;
    var beard = gridMeme("Beard");
    beard.GetComponent<Meme>().health = 10;
    var wally = gridMeme("Wally", typeof(WallyWeapon));
    wally.GetComponent<WallyWeapon>().explosionPrefab = animated("WallyExplosion", 0.5f, typeof(Explosion));
    var quickscope = animated("Quickscope", 1, typeof(Quickscope));
    quickscope.GetComponent<Quickscope>().babySoundPrefab = sound("BabySound", 1.5f);
    quickscope.GetComponent<Quickscope>().noscopeSoundPrefab = sound("NoscopeSound", 1.5f);
    var frog = gridMeme("Frog", typeof(Frog));
    frog.GetComponent<Frog>().jointWeaponPrefab = weapon("JointWeapon", typeof(JointWeapon));
    var sanic = weapon("Sanic", typeof(Sanic));
    sanic.GetComponent<SpriteRenderer>().size = sanic.GetComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
    var mtnDew = gridMeme("MtnDew", typeof(MtnDewWeapon));
    var bottle = weapon("MtnDewBottle", typeof(Animator), typeof(MtnDewBottleWeapon));
    mtnDew.GetComponent<MtnDewWeapon>().mtnDewBottlePrefab = bottle;
    return new[] { doritos, doge, beard, wally, quickscope, animated("SmokeWeed", 5, typeof(SmokeWeed)),
      animated("WrongNumba", 3, typeof(WrongNumba)), frog, sanic, mtnDew, animated("Guns", 3, typeof(Guns)) };
  }

  static GameObject backgroundMeme(string name) {
    var go = animated(name, 6, typeof(BackgroundMeme));
    go.AddComponent<RandomOffsetAnimator>();
    go.GetComponent<SpriteRenderer>().size = new Vector2(2, 2);
    if (name == "WallyBackground") {
      go.AddComponent<AudioSource>().clip = clip("Wally", 2);
      go.AddComponent<WallyBackground>().wowSoundPrefab = sound("WowSound", 1);
    }
    if (name == "MtnDewBackground") {
      go.AddComponent<MtnDewBackground>().mtnDewBottleBackgroundPrefab = animated("MtnDewBottleBackground", 1, typeof(MtnDewBottleBackground));
    }
    return go;
  }

  static GameObject reactions(string name, int count, float seconds) {
    var go = prefab(name);
    for (int i = 0; i < count; i++) {
      go.AddComponent<AudioSource>().clip = clip(name + i, seconds);
    }
    return go;
  }
}
