// Stand-in for the game engine, not the engine itself: objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal double destroyAt = double.PositiveInfinity;

        internal virtual bool Alive => !destroyed;

        // A destroyed object tests false, as in the engine.
        public static implicit operator bool(Object o)
        {
            return o != null && o.Alive;
        }

        // Clones the whole hierarchy and returns the clone of what was given.
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            // The clone takes the source's localPosition as its root position, so a source with a
            // parent lands elsewhere. Unity instead keeps the world position.
            var copy = source.Clone();
            copy.name += "(Clone)";
            if (original is GameObject)
                return copy as T;
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        // Every delayed destroy stays scheduled; the earliest one wins.
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj != null)
                obj.destroyAt = Math.Min(obj.destroyAt, Engine.clock + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? (target as Component).gameObject).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal List<Component> components = new List<Component>();

        // Each new object joins the scene; UI components give it a RectTransform.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool ui = types.Any(t => t == typeof(RectTransform) || typeof(UI.Graphic).IsAssignableFrom(t));
            Add(ui ? new RectTransform() : new Transform());
            foreach (var t in types.Where(t => t != typeof(RectTransform)))
                Add((Component)Activator.CreateInstance(t));
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here, unlike Unity, which also calls OnEnable or OnDisable on
            // the object's behaviours.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // The object itself first, then its descendants.
        public T[] GetComponentsInChildren<T>()
        {
            // Inactive descendants are included here, unlike Unity, which skips inactive objects
            // by default.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Live().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }

        void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal GameObject Clone()
        {
            var g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            g.components = components.Select(c => c.CloneTo(g)).ToList();
            foreach (var child in transform.children)
            {
                var t = child.gameObject.Clone().transform;
                t.parent = g.transform;
                g.transform.children.Add(t);
            }
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        internal override bool Alive => !destroyed && gameObject.Alive;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Copies every field value onto the clone's object.
        internal virtual Component CloneTo(GameObject g)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = g;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity, which applies the parent's
            // whole transform.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Keeps the world position, as the engine does by default.
        public void SetParent(Transform p)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        internal override Component CloneTo(GameObject g)
        {
            var t = (Transform)base.CloneTo(g);
            t.parent = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform
    {
    }
}
