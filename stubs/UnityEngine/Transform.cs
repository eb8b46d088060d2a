// Stand-in for the Unity engine (headless): the hierarchy and the layout of a screen-space overlay
// canvas, so that the screen rectangle of every UI object is right.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable<Transform>
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parent_;

        public Transform parent
        {
            get { return parent_; }
            // Setting parent keeps local values here, like SetParent(value, false), unlike Unity,
            // where this setter keeps the world position as SetParent(value, true) does.
            set { SetParent(value, false); }
        }

        /// <summary>
        /// worldPositionStays is ignored: local values are always kept, unlike Unity, which adjusts
        /// them when it is true so the world position stays.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parent_ != null)
                parent_.children.Remove(this);
            parent_ = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (gameObject.activeInHierarchy)
                    Engine.WakeHierarchy(gameObject);
            }
        }

        /// <summary>A direct child by name, or a path of names separated by '/'.</summary>
        public Transform FindChild(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            if (parent_ == null)
                return;
            parent_.children.Remove(this);
            parent_.children.Insert(System.Math.Min(index, parent_.children.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToList())
                child.SetParent(null, false);
        }

        public Vector3 localScale = Vector3.one;

        /// <summary>The pivot's position on the screen.</summary>
        public Vector3 position
        {
            get
            {
                RectTransform self = (RectTransform)this;
                Vector3 local = self.localPosition;
                if (parent_ == null)
                    return local;
                Vector3 origin = parent_.position;
                Vector3 scale = parent_.lossyScale;
                // z is always 0 and rotation plays no part, unlike Unity, which keeps depth and
                // rotation.
                return new Vector3(origin.x + scale.x * local.x, origin.y + scale.y * local.y, 0f);
            }
            set
            {
                RectTransform self = (RectTransform)this;
                Vector3 scale = parent_ == null ? Vector3.one : parent_.lossyScale;
                Vector3 delta = value - position;
                self.anchoredPosition += new Vector2(delta.x / scale.x, delta.y / scale.y);
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 parentScale = parent_ == null ? Vector3.one : parent_.lossyScale;
                return new Vector3(parentScale.x * localScale.x, parentScale.y * localScale.y, parentScale.z * localScale.z);
            }
        }

        public IEnumerator<Transform> GetEnumerator() { return children.ToList().GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Every object here carries a RectTransform. A root object lies in the screen rectangle, as a
    /// canvas in screen-space overlay does; world positions are screen pixels.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition = Vector2.zero;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        RectTransform ParentRect { get { return parent as RectTransform; } }

        /// <summary>The parent's rectangle in its own space (origin at its pivot); the screen for a root.</summary>
        Rect ParentLocalRect { get { return ParentRect == null ? new Rect(0f, 0f, Screen.width, Screen.height) : ParentRect.rect; } }

        Vector2 Size
        {
            get
            {
                Rect p = ParentLocalRect;
                return new Vector2(p.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, p.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
            }
        }

        /// <summary>This object's rectangle in its own space, relative to its pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Size;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>The pivot's position in the parent's space.</summary>
        public Vector3 localPosition
        {
            // Read-only and worked out from the anchors, unlike Unity, where localPosition can
            // also be set.
            get
            {
                Rect p = ParentLocalRect;
                float ax = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x;
                float ay = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
                return new Vector3(p.x + p.width * ax + anchoredPosition.x, p.y + p.height * ay + anchoredPosition.y, 0f);
            }
        }

        /// <summary>The four corners on the screen: bottom left, top left, top right, bottom right.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            // A null or short array throws here, unlike Unity, which logs an error and returns.
            Rect r = rect;
            Vector3 p = position;
            Vector3 s = lossyScale;
            corners[0] = new Vector3(p.x + s.x * r.xMin, p.y + s.y * r.yMin, 0f);
            corners[1] = new Vector3(p.x + s.x * r.xMin, p.y + s.y * r.yMax, 0f);
            corners[2] = new Vector3(p.x + s.x * r.xMax, p.y + s.y * r.yMax, 0f);
            corners[3] = new Vector3(p.x + s.x * r.xMax, p.y + s.y * r.yMin, 0f);
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += new Vector2(offset.x * (1f - pivot.x), offset.y * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1f - pivot.x), sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += new Vector2(offset.x * pivot.x, offset.y * pivot.y);
            }
        }
    }
}
