using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: runs the frames and turns typed commands into the player's input.
/// </summary>
public static class Host {
  public const float FRAME = 1f / 30;

  public static void Main() {
    Scene.Build();
    string line;
    while (!Engine.isQuit && (line = Console.ReadLine()) != null) {
      Run(line);
    }
  }

  public static void Run(string line) {
    var words = line.Trim().Split(' ', 2);
    switch (words[0]) {
    case "click":
      click(words[1]);
      break;
    case "tap":
      var xy = words[1].Split(' ');
      tap(new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
      break;
    case "key":
      Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
      Engine.Tick(FRAME);
      break;
    case "wait":
      for (float time = 0; time < float.Parse(words[1], CultureInfo.InvariantCulture) - FRAME / 2 && !Engine.isQuit; time += FRAME) {
        Engine.Tick(FRAME);
      }
      break;
    case "show":
      show();
      break;
    case "":
      break;
    default:
      Console.WriteLine("unknown command: " + words[0] + " (click NAME, tap X Y, key Escape, wait SECONDS, show)");
      break;
    }
  }

  // The button on the active object of that name, or of its clone.
  static void click(string name) {
    var go = Engine.sceneObjects.Find(o => (o.name == name || o.name == name + "(Clone)") && o.activeInHierarchy && o.GetComponent<Button>());
    if (go == null) {
      Console.WriteLine("no button " + name);
    } else if (!go.GetComponent<Button>().interactable) {
      Console.WriteLine(name + " can't be pressed now");
    } else {
      go.GetComponent<Button>().onClick.Invoke();
    }
    Engine.Tick(FRAME);
  }

  // Press and release at a world point.
  static void tap(Vector3 world) {
    var screen = Camera.main.WorldToScreenPoint(world);
    Engine.SetMouse(screen, true);
    Engine.Tick(FRAME);
    Engine.SetMouse(screen, false);
    Engine.Tick(FRAME);
  }

  static void show() {
    foreach (var go in Engine.sceneObjects) {
      var text = go.GetComponent<Text>();
      if (go.activeInHierarchy && text && text.text != "") {
        Console.WriteLine(go.name + ": " + text.text);
      }
    }
    foreach (var go in Engine.sceneObjects) {
      if (go.activeInHierarchy && go.GetComponent<SpriteRenderer>() && go.name != "Tile(Clone)") {
        Console.WriteLine(go.name + " " + go.transform.position);
      }
    }
  }
}
