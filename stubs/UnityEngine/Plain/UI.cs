// Stand-in for the Unity engine's UI package (UnityEngine.UI: Graphic, MaskableGraphic, Image, Text, Mask, CanvasScaler).
// Plain: the components hold their values; nothing is drawn or laid out. Text measures itself with TextGenerator
// (a fixed glyph width); Image's preferred size is its sprite's size in canvas units.
using System;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private Material _material;

        public virtual Color color { get; set; } = Color.white;

        private static Material s_DefaultMaterial;

        // With no material set, a graphic answers with the default UI material, as in the engine.
        public virtual Material material
        {
            get { return _material ?? (s_DefaultMaterial ?? (s_DefaultMaterial = new Material((Shader)null) { name = "Default UI Material" })); }
            set { _material = value; }
        }

        public virtual Material materialForRendering { get { return material; } }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer renderer = GetComponent<CanvasRenderer>();
                return renderer != null ? renderer : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        /// <summary>Sets the renderer's alpha at once (there is no tween here: the end value is what the game reads back).</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }

        public virtual void SetNativeSize() { }
        public virtual void SetAllDirty() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        /// <summary>Sprite pixels per canvas unit: the sprite's pixels per unit over the canvas's reference (100).</summary>
        public float pixelsPerUnit
        {
            get
            {
                float spritePpu = sprite != null ? sprite.pixelsPerUnit : 100f;
                return spritePpu / 100f;
            }
        }

        public float preferredWidth { get { return sprite == null ? 0f : sprite.rect.width / pixelsPerUnit; } }
        public float preferredHeight { get { return sprite == null ? 0f : sprite.rect.height / pixelsPerUnit; } }

        public override void SetNativeSize()
        {
            if (sprite == null) return;
            RectTransform rt = rectTransform;
            if (rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(preferredWidth, preferredHeight);
        }
    }

    public class Text : MaskableGraphic
    {
        private static readonly TextGenerator Measure = new TextGenerator();
        private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }

        public float pixelsPerUnit
        {
            get
            {
                Canvas c = GetComponentInParent<Canvas>();
                return c != null ? c.scaleFactor : 1f;
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                font = font,
                color = color,
                fontSize = fontSize,
                scaleFactor = pixelsPerUnit,
                fontStyle = fontStyle,
                textAnchor = alignment,
                generationExtents = extents,
                pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f)
            };
        }

        public float preferredWidth { get { return Measure.GetPreferredWidth(text, GetGenerationSettings(Vector2.zero)); } }
        public float preferredHeight { get { return Measure.GetPreferredHeight(text, GetGenerationSettings(Vector2.zero)); } }
    }

    public class Mask : MonoBehaviour
    {
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float scaleFactor { get; set; } = 1f;

        /// <summary>Passes the scale factor on to the canvas, as the engine does every frame.</summary>
        protected virtual void Update()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null) canvas.scaleFactor = scaleFactor;
        }
    }
}
