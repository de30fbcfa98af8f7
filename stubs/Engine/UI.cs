// Stand-in for Unity's UI (uGUI): components that hold what the game sets on them; nothing is drawn.
using System;
using DG.Tweening;

namespace UnityEngine.UI
{
    public partial class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }
        public RectTransform rectTransform => (RectTransform)transform;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
        public void SetAllDirty() { }
    }

    public partial class MaskableGraphic : Graphic { }

    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; } = new Font();
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public bool supportRichText { get; set; } = true;
        public float preferredWidth => text.Length * fontSize * 0.5f;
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
    }
}
