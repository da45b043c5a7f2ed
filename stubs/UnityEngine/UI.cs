// Stand-in for Unity's UnityEngine.UI (Graphic, Image, RawImage, Text, Selectable, Button) and UnityEngine.Events (UnityAction, UnityEvent): state only, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private static Material _defaultMaterial;
        private Material _material;

        public Color color { get; set; } = Color.white;

        /// <summary>The default UI material when none is set (setting null goes back to it).</summary>
        public Material material
        {
            get { return _material ?? (_defaultMaterial ?? (_defaultMaterial = new Material())); }
            set { _material = value; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    /// <summary>A click is onClick.Invoke().</summary>
    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }
}
