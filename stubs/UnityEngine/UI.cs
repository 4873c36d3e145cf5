// Stand-in for the Unity engine (UnityEngine.UI, uGUI): not Unity's code; only what the game calls.
// Controls are plain state with working events: nothing is drawn, laid out or raycast. A "click" is
// button.onClick.Invoke() or a PointerEventData handed to OnPointerClick.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        LowerLeft = 6
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        float amount = 1f;

        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }

        /// <summary>Kept within 0..1.</summary>
        public float fillAmount { get { return amount; } set { amount = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        string content = string.Empty;

        /// <summary>Never null: null is stored as the empty string.</summary>
        public virtual string text { get { return content; } set { content = value ?? string.Empty; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>A left click on an active, interactable button raises onClick.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        ToggleGroup toggleGroup;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }

        /// <summary>
        /// Set raises onValueChanged only when the value changes. Turning on a toggle of a group turns the
        /// group's other toggles off; the last one on in a group stays on.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                if (toggleGroup != null && IsActive() && (on || !toggleGroup.AnyTogglesOn()))
                {
                    on = true;
                    toggleGroup.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(on);
            }
        }

        /// <summary>A toggle belongs to its group while it is active and enabled.</summary>
        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (toggleGroup != null)
                {
                    toggleGroup.UnregisterToggle(this);
                }
                toggleGroup = value;
                if (toggleGroup != null && IsActive())
                {
                    toggleGroup.RegisterToggle(this);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (toggleGroup != null)
            {
                toggleGroup.RegisterToggle(this);
            }
        }

        protected override void OnDisable()
        {
            if (toggleGroup != null)
            {
                toggleGroup.UnregisterToggle(this);
            }
            base.OnDisable();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ToggleGroup : UIBehaviour
    {
        /// <summary>Not copied by Instantiate: the copied toggles register themselves when enabled.</summary>
        [NonSerialized]
        readonly List<Toggle> toggles = new List<Toggle>();

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        /// <summary>Turns every other registered toggle off (each raises its own onValueChanged).</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        string content = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        /// <summary>Never null; a changed value raises onValueChanged.</summary>
        public string text
        {
            get { return content; }
            set
            {
                value = value ?? string.Empty;
                if (content == value)
                {
                    return;
                }
                content = value;
                onValueChanged.Invoke(content);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }

    /// <summary>Size wishes for a layout group; -1 means unset.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public virtual float preferredWidth { get; set; } = -1f;
        public virtual float preferredHeight { get; set; } = -1f;
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ScaleWithScreenSize = 1 }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0 }

        public ScaleMode uiScaleMode { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float referencePixelsPerUnit { get; set; } = 100f;
    }
}
