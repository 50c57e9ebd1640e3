// Stand-in for the Unity engine's UI: buttons, texts and canvases.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
  public class Button : Behaviour {
    public bool interactable = true;

    public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

    /// <summary>
    /// Plain Action list here; Unity's ButtonClickedEvent is a UnityEvent of UnityAction.
    /// </summary>
    public class ButtonClickedEvent {
      readonly List<Action> listeners = new List<Action>();

      public void AddListener(Action call) {
        listeners.Add(call);
      }

      public void RemoveAllListeners() {
        listeners.Clear();
      }

      public void Invoke() {
        foreach (var call in listeners.ToArray()) {
          call();
        }
      }
    }
  }

  public class Text : Behaviour {
    public string text = "";
  }
}

namespace UnityEngine {
  public class Canvas : Behaviour {
    public Camera worldCamera;
  }
}
