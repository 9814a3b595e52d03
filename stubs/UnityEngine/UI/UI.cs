// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image, RawImage, Button, Toggle,
// ToggleGroup, InputField, ScrollRect, the vertical layout group and CanvasGroup. Nothing is drawn: each holds what
// the game sets, for the host to show; clicks come from the host through OnPointerClick.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// 29: Only Filled is declared, so a new Image's type is Filled; in Unity a new Image starts as
    /// Simple.
    /// </summary>
    public abstract class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Filled }

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get; set; } = 1f;
        /// <summary>
        /// 34: This does nothing; in Unity it resizes the RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable()
        {
            // 48: Every ancestor's CanvasGroup is checked. Unlike Unity, there is no
            // ignoreParentGroups to stop the walk.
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

        /// <summary>
        /// 65: The event data is ignored here; Unity's Button and Toggle react only to the left
        /// button.
        /// </summary>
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
            // 103: ToggleGroup here has no allowSwitchOff, so a group always acts as Unity's does
            // with it false: when the last toggle that is on is switched off, it is forced back
            // on.
            if (toggleGroup != null && toggleGroup.isActiveAndEnabled && IsActive()
                && (on || !toggleGroup.AnyTogglesOn()))
            {
                on = true;
                toggleGroup.NotifyToggleOn(this, notify);
            }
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

        internal void Register(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        internal void Unregister(Toggle t) { toggles.Remove(t); }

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
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        string value = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public int characterLimit { get; set; }

        public string text
        {
            get { return value; }
            set
            {
                var v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (this.value == v) return;
                this.value = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>What the host does for typed text: the text is entered, then the edit ends.</summary>
        public void Enter(string typed)
        {
            text = typed;
            onEndEdit.Invoke(value);
        }
    }

    public class ScrollRect : Behaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
    }

    public abstract class LayoutGroup : Behaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}
