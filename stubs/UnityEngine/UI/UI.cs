// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image, RawImage, Button, Toggle,
// ToggleGroup, InputField, ScrollRect and the layout groups. Nothing is drawn: each holds what
// the game sets, for the host to show; clicks come from the host through OnPointerClick.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
        public void SetAllDirty() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public float preferredWidth { get { return value.Length * fontSize * 0.5f; } }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool preserveAspect { get; set; }
        public bool fillClockwise { get; set; } = true;
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public void SetNativeSize() { }
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
        public Transition transition { get; set; }

        public virtual bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.interactable) return false;
            }
            return interactable;
        }

        public bool IsActive() { return isActiveAndEnabled; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        ToggleGroup toggleGroup;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                toggleGroup?.Unregister(this);
                toggleGroup = value;
                toggleGroup?.Register(this);
                if (on) toggleGroup?.NotifyToggleOn(this, true);
            }
        }

        public bool isOn
        {
            get { return on; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool notify)
        {
            if (on == value) return;
            on = value;
            if (toggleGroup != null && toggleGroup.isActiveAndEnabled && IsActive()
                && (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff)))
            {
                on = true;
                toggleGroup.NotifyToggleOn(this, notify);
            }
            if (graphic != null) graphic.enabled = on;
            if (notify) onValueChanged.Invoke(on);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : Behaviour
    {
        readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }

        internal void Register(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        internal void Unregister(Toggle t) { toggles.Remove(t); }

        public void RegisterToggle(Toggle t) { Register(t); }
        public void UnregisterToggle(Toggle t) { Unregister(t); }

        public void NotifyToggleOn(Toggle t, bool sendCallback = true)
        {
            foreach (var x in toggles.ToArray())
                if (x != t && x != null)
                {
                    if (sendCallback) x.isOn = false;
                    else x.SetIsOnWithoutNotify(false);
                }
        }

        public bool AnyTogglesOn() { foreach (var x in toggles) if (x != null && x.isOn) return true; return false; }

        public IEnumerable<Toggle> ActiveToggles()
        {
            foreach (var x in toggles.ToArray()) if (x != null && x.isOn) yield return x;
        }

        public void SetAllTogglesOff() { foreach (var x in toggles.ToArray()) if (x != null) x.isOn = false; }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        string value = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public bool isFocused { get; private set; }

        public string text
        {
            get { return value; }
            set
            {
                var v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (this.value == v) return;
                this.value = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }

        /// <summary>What the host does for typed text: the text is entered, then the edit ends.</summary>
        public void Enter(string typed)
        {
            isFocused = true;
            text = typed;
            isFocused = false;
            onEndEdit.Invoke(value);
        }
    }

    public class ScrollRect : Behaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 normalized = new Vector2(0f, 1f);
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get { return normalized; }
            set { normalized = value; onValueChanged.Invoke(value); }
        }

        public float horizontalNormalizedPosition { get { return normalized.x; } set { normalizedPosition = new Vector2(value, normalized.y); } }
        public float verticalNormalizedPosition { get { return normalized.y; } set { normalizedPosition = new Vector2(normalized.x, value); } }
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public abstract class LayoutGroup : Behaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; }
        public bool childControlHeight { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }

    public class ContentSizeFitter : Behaviour { }

    public class LayoutElement : Behaviour
    {
        public float preferredHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

namespace UnityEngine
{
    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
