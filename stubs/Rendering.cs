// Stand-in for the Unity engine's camera, renderers, materials, animator and audio. Nothing is
// drawn or heard: they keep the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine {
  public class Camera : Behaviour {
    public float orthographicSize = 5;

    // The first active camera tagged MainCamera.
    public static Camera main {
      // Unity returns the first enabled Camera so tagged. This stub does not check enabled, and it
      // stops at the first active tagged object even if that object has no Camera.
      get {
        foreach (var go in Engine.objects) {
          if (go.tag == "MainCamera" && go && go.activeInHierarchy) {
            return go.GetComponent<Camera>();
          }
        }
        return null;
      }
    }

    Vector3 viewSize {
      get { return new Vector3(2 * orthographicSize * Screen.width / Screen.height, 2 * orthographicSize, 1); }
    }

    public Vector3 ViewportToWorldPoint(Vector3 point) {
      return transform.position + Vector3.Scale(point - new Vector3(0.5f, 0.5f), viewSize);
    }

    public Vector3 WorldToViewportPoint(Vector3 point) {
      var view = point - transform.position;
      var size = viewSize;
      return new Vector3(view.x / size.x + 0.5f, view.y / size.y + 0.5f, view.z);
    }

    public Vector3 ScreenToWorldPoint(Vector3 point) {
      return ViewportToWorldPoint(new Vector3(point.x / Screen.width, point.y / Screen.height, point.z));
    }

    public Vector3 WorldToScreenPoint(Vector3 point) {
      return Vector3.Scale(WorldToViewportPoint(point), new Vector3(Screen.width, Screen.height, 1));
    }
  }

  public class Renderer : Behaviour {
    Material instance;

    public int sortingOrder;

    // Each renderer gets its own material the first time it is asked for.
    public Material material {
      get { return instance ?? (instance = new Material(Shader.Find("Sprites/Default"))); }
      set { instance = value; }
    }
  }

  public class SpriteRenderer : Renderer {
    // The size of the blank placeholder sprite, in world units at scale 1.
    public Vector2 size = Vector2.one;
    public bool flipX;
    public Color color = Color.white;

    public Bounds bounds {
      get {
        var scale = transform.lossyScale;
        return new Bounds(transform.position, new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0));
      }
    }
  }

  public class Shader : Object {
    /// <summary>
    /// Any name gives a new shader here, whereas Unity returns null for a shader it cannot find.
    /// </summary>
    public static Shader Find(string name) {
      return new Shader { name = name };
    }
  }

  public class Material : Object {
    readonly Dictionary<string, float> floats = new Dictionary<string, float>();

    public Shader shader;

    public Material(Shader shader) {
      this.shader = shader;
    }

    public void SetFloat(string name, float value) {
      floats[name] = value;
    }
  }

  public class RenderTexture : Object {
    public int width;
    public int height;

    public RenderTexture(int width, int height) {
      this.width = width;
      this.height = height;
    }

    public static RenderTexture GetTemporary(int width, int height) {
      return new RenderTexture(width, height);
    }

    public static void ReleaseTemporary(RenderTexture texture) {
    }
  }

  public static class Graphics {
    /// <summary>
    /// This copies nothing in this stub, unlike Unity, which draws source into dest.
    /// </summary>
    public static void Blit(RenderTexture source, RenderTexture dest) {
    }

    public static void Blit(RenderTexture source, RenderTexture dest, Material material) {
    }
  }

  public struct AnimatorStateInfo {
    public float length;
  }

  // Keeps its parameters and layer weights; its first state lasts stateLength seconds.
  public class Animator : Behaviour {
    public float stateLength = 1;

    readonly HashSet<string> triggers = new HashSet<string>();
    readonly Dictionary<string, float> floats = new Dictionary<string, float>();
    readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

    public void SetTrigger(string name) {
      triggers.Add(name);
    }

    public void SetFloat(string name, float value) {
      floats[name] = value;
    }

    public float GetFloat(string name) {
      return floats.TryGetValue(name, out var value) ? value : 0;
    }

    public void SetLayerWeight(int layerIndex, float weight) {
      layerWeights[layerIndex] = weight;
    }

    /// <summary>
    /// The layer index is ignored and every call reports the same stateLength, whereas Unity
    /// reports the state actually playing on that layer.
    /// </summary>
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
      return new AnimatorStateInfo { length = stateLength };
    }
  }

  public class AudioClip : Object {
    public float length { get; private set; }

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
      return new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }
  }

  // Plays while its clip lasts from the time it was started.
  public class AudioSource : Behaviour {
    public AudioClip clip;
    public bool mute;

    float startTime;
    bool isStarted;

    public bool isPlaying {
      get { return isStarted && clip != null && Time.time < startTime + clip.length; }
    }

    public void Play() {
      PlayDelayed(0);
    }

    public void PlayDelayed(float delay) {
      if (enabled) {
        startTime = Time.time + delay;
        isStarted = true;
      }
    }

    public void Stop() {
      isStarted = false;
    }
  }

  public static class AudioListener {
    public static float volume = 1;
  }
}
