using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as a player plays it from the host: a saved store, the scene, typed commands, and what
/// they print.
/// </summary>
static class Play {
  public static readonly string prefs = Path.Combine(Path.GetTempPath(), "playerprefs-tests-" + Environment.ProcessId + ".txt");

  // A player whose store holds these "key=value" lines.
  public static string Start(params string[] saved) {
    File.WriteAllLines(prefs, saved);
    UnityEngine.Random.InitState(7);
    return Restart();
  }

  // The game started again, on the store that it saved.
  public static string Restart() {
    PlayerPrefs.path = prefs;
    return capture(Scene.Build);
  }

  public static string Do(params string[] commands) {
    return capture(() => Array.ForEach(commands, Host.Run));
  }

  static string capture(Action action) {
    var output = new StringWriter();
    var console = Console.Out;
    Console.SetOut(output);
    try {
      action();
    } finally {
      Console.SetOut(console);
    }
    Assert.Empty(Engine.errors);
    return output.ToString();
  }

  public static GameController Game {
    get { return GameController.instance; }
  }

  // The objects in the scene, prefabs left out.
  static List<GameObject> scene() {
    return Engine.sceneObjects.FindAll(go => go.transform.root.name != "Prefabs");
  }

  public static List<GameObject> All(string name) {
    return scene().FindAll(go => go.name == name);
  }

  public static List<T> Each<T>() where T : Component {
    return scene().FindAll(go => go.GetComponent<T>()).ConvertAll(go => go.GetComponent<T>());
  }

  public static GameObject Object(string name) {
    return All(name).Find(go => true);
  }

  public static string Tap(Vector3 position) {
    return Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", position.x, position.y));
  }

  // Starts a game and waits for its first Illuminati.
  public static Illuminati FirstIlluminati(params string[] saved) {
    Start(saved);
    Do("click Play", "wait 10.1");
    return GameObject.FindGameObjectsWithTag("Illuminati")[0].GetComponent<Illuminati>();
  }

  // Illuminati spawned at once, as the controller spawns them in that round.
  public static List<Illuminati> Spawn(int round, int count) {
    var before = Each<Illuminati>();
    Game.round = round;
    for (int i = 0; i < count; i++) {
      Game.illuminaties.Invoke("illuminatiSpawn", 0);
    }
    Do("wait 0.04");
    return Each<Illuminati>().FindAll(i => !before.Contains(i));
  }

  public static int Lane(Illuminati illuminati) {
    return Mathf.RoundToInt(illuminati.transform.position.y);
  }
}
