// Stand-in for Unity's UI (uGUI): components that hold what the game sets on them; nothing is drawn.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public partial class MaskableGraphic : Graphic { }

    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; } = new Font();
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
    }

    public partial class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        float fill = 1;
    }

    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public partial class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public partial class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>What a tap does: runs the listeners when the button can be pressed.</summary>
        public void Press() { if (IsInteractable()) onClick.Invoke(); }
    }

    public partial class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool on;
        public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }



    public partial class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        string t = "";
        public string text { get { return t; } set { string n = value ?? ""; if (n == t) return; t = n; onValueChanged.Invoke(n); } }
    }

    public partial class Dropdown : Selectable
    {
        public class OptionData { public string text { get; set; } public OptionData(string text) { this.text = text; } }
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get; set; } = new List<OptionData>();
        int v;
        public int value { get { return v; } set { if (v == value) return; v = value; onValueChanged.Invoke(value); } }
    }


    public partial class LayoutGroup : MonoBehaviour
    {
    }
    public partial class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing { get; set; } }
    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public partial class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
    public partial class CanvasScaler : MonoBehaviour { public float scaleFactor { get; set; } = 1; }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public partial class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1;
    }

    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public static partial class RectTransformUtility
    {
        /// <summary>Screen points map 1:1 onto the rectangle's local plane around its world position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public partial class EventSystem : MonoBehaviour
    {
    }
}

namespace DG.Tweening
{
    using UnityEngine;
    public static partial class ShortcutExtensionsUI
    {
        public static Tweener DOFade(this UnityEngine.UI.Graphic g, float endValue, float duration)
        {
            var t = DOTween.To(() => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue, duration);
            t.target = g;
            return t;
        }
        public static Tweener DOColor(this UnityEngine.UI.Graphic g, Color endValue, float duration)
        {
            var t = DOTween.To(() => g.color, c => g.color = c, endValue, duration);
            t.target = g;
            return t;
        }
        public static Tweener DOFillAmount(this UnityEngine.UI.Image img, float endValue, float duration)
        {
            var t = DOTween.To(() => img.fillAmount, f => img.fillAmount = f, endValue, duration);
            t.target = img;
            return t;
        }
    }
}
