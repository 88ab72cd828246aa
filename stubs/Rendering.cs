// Stand-in for Unity's 2D rendering data: Texture2D, Sprite, SpriteRenderer, SpriteMask, Camera
// and Screen. Nothing is drawn; bounds, the camera's projections and the visibility messages
// are computed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
            var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y);
            return new Sprite { pixelsPerUnit = pixelsPerUnit, bounds = new Bounds(center, size), name = texture.name };
        }
    }

    public class Renderer : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public SpriteMaskInteraction maskInteraction;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var s = transform.lossyScale;
                var b = sprite.bounds;
                // Only the sprite size times lossyScale is used, so rotation never widens the box;
                // Unity's SpriteRenderer.bounds is an axis-aligned box around the rotated sprite.
                return new Bounds(transform.TransformPoint(b.center), new Vector3(System.Math.Abs(b.size.x * s.x), System.Math.Abs(b.size.y * s.y)));
            }
        }
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
        public bool isCustomRangeActive;
        public int frontSortingLayerID;
        public int backSortingLayerID;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1600 by 900 and writable, unlike Unity, where Screen.width and height
        /// are read-only and follow the window.
        /// </summary>
        public static int width = 1600;
        public static int height = 900;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        static readonly HashSet<Renderer> Seen = new HashSet<Renderer>();

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        Vector3 Half => new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize);

        /// <summary>
        /// Camera rotation and the orthographic flag are ignored, and z is simply added to the
        /// camera's z, whereas Unity treats z as the distance along the view direction.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x * 2 - 1) * Half.x, p.y + (v.y * 2 - 1) * Half.y, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var p = transform.position;
            return new Vector3((w.x - p.x) / (2 * Half.x) + 0.5f, (w.y - p.y) / (2 * Half.y) + 0.5f, w.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));

        /// <summary>Sends OnBecameVisible and OnBecameInvisible as renderers enter and leave the main camera's view.</summary>
        internal static void Visibility()
        {
            var cam = main;
            if (cam == null) return;
            Seen.RemoveWhere(r => r.destroyed);
            foreach (var r in Object.FindObjectsOfType<Renderer>())
            {
                var b = r.bounds;
                Vector3 lo = cam.WorldToViewportPoint(b.min), hi = cam.WorldToViewportPoint(b.max);
                bool visible = r.enabled && hi.x >= 0 && lo.x <= 1 && hi.y >= 0 && lo.y <= 1;
                if (visible == Seen.Contains(r)) continue;
                if (visible) Seen.Add(r); else Seen.Remove(r);
                Engine.SendToObject(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }
}
// Unity's UnityEngine.Rendering namespace, which player_interactable_section names; it uses none of its types.
namespace UnityEngine.Rendering { internal static class Namespace { } }
