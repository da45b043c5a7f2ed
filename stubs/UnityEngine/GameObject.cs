// Stand-in for Unity's UnityEngine.GameObject, Component and Behaviour: activity, tags, layers, adding and finding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;
        internal bool dying;
        internal bool activeRecorded;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            if (Runtime.building > 0) return;
            Runtime.Register(this);
            activeRecorded = true;
        }

        public Transform transform { get { return _transform; } }
        /// <summary>
        /// Any string is accepted and stored as the tag in this stub, unlike Unity, which throws a
        /// UnityException when the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, unlike Unity, which rejects a layer outside 0 to 31
        /// with a logged error.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                for (GameObject g = this; g != null; g = g._transform.parentField?.go)
                    if (!g.activeSelfField || g.dying || g.destroyed) return false;
                return true;
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Runtime.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)Runtime.AddComponent(this, typeof(T)); }

        public Component AddComponent(Type componentType) { return Runtime.AddComponent(this, componentType); }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, c => { if (c is T t) found.Add(t); });
            return found.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            Collect(this, includeInactive, c => { if (type.IsInstanceOfType(c)) found.Add(c); });
            return found.ToArray();
        }

        /// <summary>Depth first from this object; inactive objects are skipped unless asked for.</summary>
        private static void Collect(GameObject go, bool includeInactive, Action<Component> visit)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components) visit(c);
            foreach (Transform child in go._transform.children) Collect(child.go, includeInactive, visit);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool dying;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>Hook for the stand-ins' own components: their object became active or inactive.</summary>
        internal virtual void OnActiveChanged(bool active) { }

        /// <summary>Hook for the stand-ins' own components: once a frame while their object is active.</summary>
        internal virtual void FrameTick() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        /// <summary>Switching it sends OnEnable / OnDisable to a script on an active object.</summary>
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb) Runtime.RefreshBehaviour(mb);
            }
        }
    }
}
