// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// graphics keep their text, sprite and colour; a graphic builds a plain mesh (a quad per
// character of a Text, one quad for an Image) and hands it to its mesh effects as Unity does;
// a button's click is raised by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
        internal UnityEvent Copy()
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> triangles = new List<UIVertex>();
        public void Clear() { triangles.Clear(); }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(triangles); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { triangles.AddRange(verts); }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Graphic : UIBehaviour, ITicking
    {
        [SerializeField] Color m_Color = Color.white;
        internal bool dirty = true;
        /// <summary>The mesh as last built and modified, a flat triangle list.</summary>
        public List<UIVertex> mesh = new List<UIVertex>();

        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual Color color { get { return m_Color; } set { m_Color = value; dirty = true; } }
        protected virtual int Quads() { return 1; }

        /// <summary>Builds the quads, each one line high, then lets the mesh effects change them.</summary>
        public void Rebuild()
        {
            dirty = false;
            VertexHelper vh = new VertexHelper();
            List<UIVertex> verts = new List<UIVertex>();
            for (int q = 0; q < Quads(); q++)
            {
                // Quads sit one unit apart by index, ignoring the rect size, font and sprite, so
                // vertex positions do not match Unity's.
                Vector3[] corners = { new Vector3(q, 0), new Vector3(q, 1), new Vector3(q + 1, 1), new Vector3(q + 1, 0) };
                foreach (int i in new[] { 0, 1, 2, 2, 3, 0 }) verts.Add(new UIVertex { position = corners[i], color = color });
            }
            vh.AddUIVertexTriangleStream(verts);
            foreach (BaseMeshEffect e in GetComponents<BaseMeshEffect>()) e.ModifyMesh(vh);
            vh.GetUIVertexStream(mesh);
        }

        void ITicking.Tick(float dt) { if (dirty) Rebuild(); }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; dirty = true; } }
        protected override int Quads() { return m_Text.Length; }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
        public void SetNativeSize()
        {
            RectTransform rt = transform as RectTransform;
            if (rt != null && sprite != null) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class CanvasScaler : UIBehaviour
    {
        /// <summary>
        /// Only stored; nothing here scales the canvas, unlike Unity.
        /// </summary>
        public float matchWidthOrHeight;
    }

    public class Canvas : Behaviour { }
}
