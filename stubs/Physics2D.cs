// Stand-in for the Unity engine's 2D physics: box colliders, triggers, raycasts and circle overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  /// <summary>
  /// Every collider here is an axis-aligned box built from size and offset, ignoring rotation. In
  /// Unity the base Collider2D has no size, and each subclass has its own shape that turns with the
  /// transform.
  /// </summary>
  public class Collider2D : Behaviour {
    public Vector2 size = Vector2.one;
    public Vector2 offset;

    // A flat box in the object's plane, sized by the world scale.
    public Bounds bounds {
      get {
        var scale = transform.lossyScale;
        var center = transform.position + (Vector3)new Vector2(offset.x * scale.x, offset.y * scale.y);
        return new Bounds(center, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0));
      }
    }
  }

  public struct RaycastHit2D {
    public Collider2D collider;
    public Vector2 point;

    public Transform transform {
      get { return collider == null ? null : collider.transform; }
    }
  }

  public static class Physics2D {
    public const int DefaultRaycastLayers = ~(1 << 2);

    internal static List<Collider2D> activeColliders() {
      var found = new List<Collider2D>();
      foreach (var go in Engine.objects) {
        if (go && go.activeInHierarchy) {
          found.AddRange(Array.FindAll(go.GetComponents<Collider2D>(), c => c.enabled));
        }
      }
      return found;
    }

    internal static bool overlap(Bounds a, Bounds b) {
      Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
      return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y;
    }

    // The nearest box within distance along the ray whose layer is in the mask; a ray that starts
    // inside a box hits it at its origin.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
      var hit = new RaycastHit2D();
      var d = direction.normalized;
      float nearest = distance;
      foreach (var c in activeColliders()) {
        if ((layerMask & (1 << c.gameObject.layer)) == 0) {
          continue;
        }
        Bounds b = c.bounds;
        float enter = 0, exit = float.PositiveInfinity;
        if (slab(origin.x, d.x, b.min.x, b.max.x, ref enter, ref exit) && slab(origin.y, d.y, b.min.y, b.max.y, ref enter, ref exit) && enter <= nearest) {
          nearest = enter;
          hit = new RaycastHit2D { collider = c, point = origin + d * enter };
        }
      }
      return hit;
    }

    static bool slab(float origin, float direction, float min, float max, ref float enter, ref float exit) {
      if (Math.Abs(direction) < 1e-6f) {
        return origin >= min && origin <= max;
      }
      float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
      enter = Math.Max(enter, Math.Min(t1, t2));
      exit = Math.Min(exit, Math.Max(t1, t2));
      return enter <= exit;
    }

    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) {
      return activeColliders().FindAll(c => {
        Bounds b = c.bounds;
        var closest = new Vector2(Math.Clamp(point.x, b.min.x, b.max.x), Math.Clamp(point.y, b.min.y, b.max.y));
        return (layerMask & (1 << c.gameObject.layer)) != 0 && (closest - point).sqrMagnitude <= radius * radius;
      }).ToArray();
    }
  }
}
