// Stands in for the Unity engine: UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image); they hold their values, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private static Material s_DefaultUI;

		protected Material m_Material;
		private Color m_Color = Color.white;
		private bool m_RaycastTarget = true;

		public static Material defaultGraphicMaterial
		{
			get { if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default")); return s_DefaultUI; }
		}

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		/// <summary>
		/// Always 0 in this stub, while Unity reports the depth the canvas renderer gives the
		/// graphic.
		/// </summary>
		public int depth { get { return 0; } }
		public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
		public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; } }
		public virtual Material materialForRendering { get { return material; } }
		public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }

		/// <summary>
		/// These dirty marks do nothing in this stub, where Unity queues the graphic for a layout
		/// or graphic rebuild.
		/// </summary>
		public virtual void SetAllDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void Rebuild() { }
		public virtual void SetNativeSize() { }
		public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return raycastTarget && IsActive(); }
		/// <summary>
		/// Cross-fades are ignored in this stub, while Unity tweens the canvas renderer's color or
		/// alpha over the duration.
		/// </summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
		public virtual void RecalculateClipping() { }
		public virtual void RecalculateMasking() { }
	}

	public class Text : MaskableGraphic
	{
		private static Font s_DefaultFont;

		private Font m_Font;
		protected string m_Text = string.Empty;

		protected Text() { }

		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public Font font
		{
			get
			{
				if (m_Font == null)
				{
					if (s_DefaultFont == null) s_DefaultFont = new Font("Arial");
					m_Font = s_DefaultFont;
				}
				return m_Font;
			}
			set { m_Font = value; }
		}
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public bool alignByGeometry { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public float lineSpacing { get; set; } = 1f;
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		/// <summary>
		/// Fixed at 1 in this stub, while Unity derives it from the canvas scale factor and the
		/// font.
		/// </summary>
		public float pixelsPerUnit { get { return 1f; } }
		public override Texture mainTexture { get { return font.material.mainTexture; } }

		// Plain estimates (no glyphs here): half the font size per character of the longest line; one font size per line.
		public virtual float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in text.Split('\n')) if (line.Length > longest) longest = line.Length;
				return longest * fontSize * 0.5f;
			}
		}
		public virtual float preferredHeight { get { return text.Split('\n').Length * fontSize * lineSpacing; } }
		public virtual float minWidth { get { return 0f; } }
		public virtual float minHeight { get { return 0f; } }
		public virtual float flexibleWidth { get { return -1f; } }
		public virtual float flexibleHeight { get { return -1f; } }

		public void FontTextureChanged() { }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
		public enum OriginHorizontal { Left = 0, Right = 1 }
		public enum OriginVertical { Bottom = 0, Top = 1 }

		private Sprite m_Sprite;
		private Type m_Type = Type.Simple;
		private float m_FillAmount = 1f;

		private Sprite m_OverrideSprite;

		protected Image() { }

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public bool preserveAspect { get; set; }
		public bool fillCenter { get; set; } = true;
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool fillClockwise { get; set; } = true;
		public int fillOrigin { get; set; }
		public float eventAlphaThreshold { get; set; }
		public float alphaHitTestMinimumThreshold { get; set; }
		public bool hasBorder { get { return overrideSprite != null && overrideSprite.border.sqrMagnitude > 0f; } }
		public float pixelsPerUnit { get { return overrideSprite != null ? overrideSprite.pixelsPerUnit / 100f : 1f; } }
		public override Texture mainTexture { get { return overrideSprite != null ? (Texture)overrideSprite.texture : Texture2D.whiteTexture; } }
		public virtual float preferredWidth { get { return overrideSprite != null ? overrideSprite.rect.width / pixelsPerUnit : 0f; } }
		public virtual float preferredHeight { get { return overrideSprite != null ? overrideSprite.rect.height / pixelsPerUnit : 0f; } }

		// As Unity: the rect takes the sprite's size in canvas units (its pixels over pixelsPerUnit / 100).
		public override void SetNativeSize()
		{
			if (overrideSprite == null || rectTransform == null)
				return;
			rectTransform.sizeDelta = new Vector2(overrideSprite.rect.width / pixelsPerUnit, overrideSprite.rect.height / pixelsPerUnit);
		}
	}
}
