// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour, with the engine's null, clone and destroy rules.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
  public class Object {
    internal bool isDestroyed;

    public string name { get; set; }

    public static implicit operator bool(Object o) {
      return !ReferenceEquals(o, null) && !o.isDestroyed;
    }

    // A destroyed object equals null, as it does in the engine.
    public static bool operator ==(Object a, Object b) {
      return ReferenceEquals(a, b) || (!a && !b);
    }

    public static bool operator !=(Object a, Object b) {
      return !(a == b);
    }

    public override bool Equals(object o) {
      return o is Object other ? this == other : o == null && !this;
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }

    public static T Instantiate<T>(T original) where T : Object {
      return (T)Engine.Instantiate(original, null, true, false, Vector3.zero, Quaternion.identity);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
      return (T)Engine.Instantiate(original, null, true, true, position, rotation);
    }

    public static T Instantiate<T>(T original, Transform parent) where T : Object {
      return Instantiate(original, parent, false);
    }

    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object {
      return (T)Engine.Instantiate(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
    }

    public static void Destroy(Object obj) {
      Destroy(obj, 0);
    }

    // Takes effect at the end of the frame in which the delay runs out.
    public static void Destroy(Object obj, float t) {
      if (obj) {
        Engine.destroyQueue.Add((obj, Time.time + t));
      }
    }
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();

    public string tag = "Untagged";
    public int layer;

    public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform()) {
      foreach (var type in components) {
        if (type != typeof(RectTransform)) {
          AddComponent(type);
        }
      }
    }

    internal GameObject(string name, Transform transform) {
      this.name = name;
      activeSelf = true;
      Attach(transform);
      Engine.objects.Add(this);
    }

    public Transform transform {
      get { return (Transform)components[0]; }
    }

    public GameObject gameObject {
      get { return this; }
    }

    public bool activeSelf { get; internal set; }

    public bool activeInHierarchy {
      get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    /// <summary>
    /// Only a switch to active calls into the engine here. Going inactive sends nothing, whereas
    /// Unity calls OnDisable on the object's enabled scripts.
    /// </summary>
    public void SetActive(bool value) {
      bool wasActive = activeInHierarchy;
      activeSelf = value;
      if (!wasActive && activeInHierarchy) {
        Engine.Activate(this);
      }
    }

    public bool CompareTag(string tag) {
      return this.tag == tag;
    }

    public T GetComponent<T>() where T : Component {
      foreach (var c in components) {
        if (c is T found) {
          return found;
        }
      }
      return null;
    }

    public T[] GetComponents<T>() where T : Component {
      var found = new List<T>();
      foreach (var c in components) {
        if (c is T t) {
          found.Add(t);
        }
      }
      return found.ToArray();
    }

    public T AddComponent<T>() where T : Component {
      return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type) {
      var c = (Component)Activator.CreateInstance(type);
      Attach(c);
      if (activeInHierarchy) {
        Engine.Awaken(c);
      }
      return c;
    }

    // Public array and List fields start empty, never null, as the engine's serializer leaves them.
    internal void Attach(Component c) {
      c.gameObject = this;
      components.Add(c);
      foreach (var f in c.GetType().GetFields()) {
        if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))) {
          f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }
      }
    }

    /// <summary>
    /// The name is compared as it stands, whereas Unity reads a slash in it as a path through the
    /// hierarchy.
    /// </summary>
    public static GameObject Find(string name) {
      foreach (var go in Engine.objects) {
        if (go.name == name && go && go.activeInHierarchy) {
          return go;
        }
      }
      return null;
    }

    /// <summary>
    /// A tag that was never defined gives an empty array in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) {
      return Engine.objects.FindAll(go => go.tag == tag && go && go.activeInHierarchy).ToArray();
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }

    public Transform transform {
      get { return gameObject.transform; }
    }

    public new string name {
      get { return gameObject.name; }
      set { gameObject.name = value; }
    }

    public string tag {
      get { return gameObject.tag; }
      set { gameObject.tag = value; }
    }

    public bool CompareTag(string tag) {
      return gameObject.CompareTag(tag);
    }

    public T GetComponent<T>() where T : Component {
      return gameObject.GetComponent<T>();
    }

    public T[] GetComponents<T>() where T : Component {
      return gameObject.GetComponents<T>();
    }
  }

  public class Transform : Component, IEnumerable {
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent {
      get { return parentTransform; }
      set { SetParent(value, true); }
    }

    public Transform root {
      get { return parentTransform == null ? this : parentTransform.root; }
    }

    public int childCount {
      get { return children.Count; }
    }

    public Vector3 position {
      get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
      set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
    }

    public Quaternion rotation {
      get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
      set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
    }

    public Vector3 lossyScale {
      get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
    }

    public void SetParent(Transform parent) {
      SetParent(parent, true);
    }

    /// <summary>
    /// Only world position and rotation are kept, and localScale is left as it was. Unity also
    /// adjusts the local scale to keep the world scale.
    /// </summary>
    public void SetParent(Transform parent, bool worldPositionStays) {
      var worldPosition = position;
      var worldRotation = rotation;
      if (!ReferenceEquals(parentTransform, null)) {
        parentTransform.children.Remove(this);
      }
      parentTransform = parent;
      if (!ReferenceEquals(parent, null)) {
        parent.children.Add(this);
      }
      if (worldPositionStays) {
        position = worldPosition;
        rotation = worldRotation;
      }
    }

    public Vector3 TransformPoint(Vector3 point) {
      return position + rotation * Vector3.Scale(lossyScale, point);
    }

    public Vector3 InverseTransformPoint(Vector3 point) {
      var local = Quaternion.Inverse(rotation) * (point - position);
      var scale = lossyScale;
      return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
    }

    /// <summary>
    /// Only direct children are searched, by exact name. Unity also accepts a slash-separated path
    /// down several levels.
    /// </summary>
    public Transform Find(string name) {
      return children.Find(child => child.gameObject.name == name);
    }

    public Transform FindChild(string name) {
      return Find(name);
    }

    public IEnumerator GetEnumerator() {
      return children.ToArray().GetEnumerator();
    }
  }

  public sealed class RectTransform : Transform {
    public Vector2 sizeDelta;

    /// <summary>
    /// This is simply localPosition here, with no anchors or pivot, whereas Unity measures it from
    /// the anchor reference point.
    /// </summary>
    public Vector2 anchoredPosition {
      get { return localPosition; }
      set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    public Vector3 anchoredPosition3D {
      get { return localPosition; }
      set { localPosition = value; }
    }
  }

  public class Behaviour : Component {
    /// <summary>
    /// This is a plain field here, so changing it calls nothing, whereas Unity sends OnEnable or
    /// OnDisable to a MonoBehaviour.
    /// </summary>
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    internal bool awoken;
    internal bool started;

    /// <summary>
    /// This starts even on an inactive object, whereas Unity refuses with an error when the game
    /// object is inactive.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine) {
      var coroutine = new Coroutine { owner = this, routine = routine };
      Engine.coroutines.Add(coroutine);
      Engine.Resume(coroutine);
      return coroutine;
    }

    public void StopCoroutine(IEnumerator routine) {
      Engine.coroutines.RemoveAll(c => c.routine == routine);
    }

    public void Invoke(string methodName, float time) {
      Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, time = Time.time + time, repeatRate = -1 });
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate) {
      Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, time = Time.time + time, repeatRate = repeatRate });
    }
  }

  public sealed class Coroutine {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float wakeTime;
    internal int frame;
  }

  public sealed class WaitForSeconds {
    internal readonly float seconds;

    public WaitForSeconds(float seconds) {
      this.seconds = seconds;
    }
  }

  public sealed class HideInInspector : Attribute {
  }

  public sealed class SerializeField : Attribute {
  }

  public sealed class RangeAttribute : Attribute {
    public RangeAttribute(float min, float max) {
    }
  }
}
