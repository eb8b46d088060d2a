using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the objects of a scene as the editor would have laid them out: named objects with
    /// their rectangles, images, labels and buttons.
    /// </summary>
    public static class Ui
    {
        public static GameObject Node(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f)
        {
            GameObject gameObject = new GameObject(name);
            RectTransform rt = (RectTransform)gameObject.transform;
            rt.anchoredPosition = new Vector2(x, y);
            rt.sizeDelta = new Vector2(width, height);
            if (parent != null)
                rt.SetParent(parent, false);
            return gameObject;
        }

        /// <summary>Anchors and pivots the object at one point of its parent, (0, 0) the bottom left.</summary>
        public static void Anchor(Component component, float x, float y)
        {
            RectTransform rt = (RectTransform)component.transform;
            rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(x, y);
        }

        /// <summary>Anchored and pivoted at the parent's bottom left.</summary>
        public static GameObject Corner(string name, Transform parent, float x, float y, float width, float height)
        {
            GameObject gameObject = Node(name, parent, x, y, width, height);
            Anchor(gameObject.transform, 0f, 0f);
            return gameObject;
        }

        /// <summary>Stretched over the whole parent.</summary>
        public static GameObject Stretch(string name, Transform parent)
        {
            GameObject gameObject = Node(name, parent, 0f, 0f, 0f, 0f);
            RectTransform rt = (RectTransform)gameObject.transform;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            return gameObject;
        }

        public static Image Image(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f)
        {
            Image image = Node(name, parent, x, y, width, height).AddComponent<Image>();
            image.sprite = Sprites.White;
            return image;
        }

        public static Text Text(string name, Transform parent, string text = "", float x = 0f, float y = 0f, float width = 160f, float height = 30f)
        {
            Text label = Node(name, parent, x, y, width, height).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A button with an image and a label child "Text"; the click calls onClick.</summary>
        public static Button Button(string name, Transform parent, string label, Action onClick, float x = 0f, float y = 0f, float width = 160f, float height = 60f)
        {
            GameObject gameObject = Node(name, parent, x, y, width, height);
            Button button = gameObject.AddComponent<Button>();
            button.targetGraphic = gameObject.AddComponent<Image>();
            Text("Text", gameObject.transform, label, 0f, 0f, width, height);
            if (onClick != null)
                button.onClick.AddListener(() => onClick());
            return button;
        }
    }
}
