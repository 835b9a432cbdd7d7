// Stand-in for the Unity engine (not the engine itself): the UI components, the event system and
// its pointer handler interfaces, UnityEvent, and TextMeshPro's text, keeping their state and
// firing their events as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        private static EventSystem currentSystem;
        public static EventSystem current
        {
            // In this stub, when no event system exists, one is created on first use, unlike
            // Unity, where EventSystem.current is null until one is enabled.
            get { if (currentSystem == null) currentSystem = new GameObject("EventSystem").AddComponent<EventSystem>(); return currentSystem; }
        }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        /// <summary>
        /// This stub takes the height as font size times 1.2 per line, with no font metrics or
        /// wrapping, unlike Unity's Text, which lays the text out with its font.
        /// </summary>
        public float preferredHeight => fontSize * 1.2f * (text.Split('\n').Length);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public static class LayoutUtility
    {
        /// <summary>The preferred height of the text on the object.</summary>
        public static float GetPreferredHeight(RectTransform rect) =>
            rect.GetComponent<Text>() is Text t && t != null ? t.preferredHeight
            : rect.GetComponent<TMPro.TMP_Text>() is TMPro.TMP_Text m && m != null ? m.preferredHeight : rect.sizeDelta.y;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public void Select() => EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        private float current;
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class Toggle : Selectable
    {
        public bool isOn = true;
    }

    public class InputField : Selectable
    {
        public string text = "";
        private bool activate;
        /// <summary>The field is focused on the next frame.</summary>
        public void ActivateInputField() => activate = true;
        void LateUpdate()
        {
            if (activate) { activate = false; Select(); }
        }
    }
}

namespace TMPro
{
    using UnityEngine;

    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, UpperCase = 16 }

    public class TMP_FontAsset : Object { }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public Material fontSharedMaterial;
        public float fontSize = 36;
        public FontStyles fontStyle;
        public float preferredWidth => fontSize * 0.5f * (text ?? "").Split('\n').Max(l => l.Length);
        public float preferredHeight => fontSize * 1.2f * (text ?? "").Split('\n').Length;
        public float renderedWidth => preferredWidth;
        public float renderedHeight => preferredHeight;
        /// <summary>
        /// This stub leaves the body empty; TextMesh Pro's ForceMeshUpdate regenerates the text
        /// mesh at once.
        /// </summary>
        public void ForceMeshUpdate() { }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
