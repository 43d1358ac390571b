// Stand-in for the game engine, not the engine itself: components that keep state and draw or play nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public Dictionary<string, int> integers = new Dictionary<string, int>();
        public List<string> triggers = new List<string>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        /// <summary>
        /// Triggers only pile up in this list and are never consumed, unlike Unity, where a trigger
        /// resets once a transition uses it.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        internal override Component CloneTo(GameObject g)
        {
            var a = (Animator)base.CloneTo(g);
            a.integers = new Dictionary<string, int>(integers);
            a.triggers = new List<string>(triggers);
            return a;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying only ever turns true and stays so, unlike Unity, where it turns false when the
        /// clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector3 velocity;
    }

    // A circle around its object's position.
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        // The colliders that the ray meets, nearest first; one that holds the origin is met at 0.
        public static RaycastHit2D[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            var d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Engine.Live().SelectMany(g => g.components.OfType<Collider2D>()))
            {
                var to = c.transform.position - origin;
                float along = to.x * d.x + to.y * d.y;
                float off = to.x * to.x + to.y * to.y - along * along;
                if (off > c.radius * c.radius)
                    continue;
                float half = (float)System.Math.Sqrt(c.radius * c.radius - off);
                if (along + half >= 0)
                    hits.Add(new RaycastHit2D { collider = c, distance = System.Math.Max(0, along - half) });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // The stand-in's screen is measured in world units from the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + position;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
    }
}
