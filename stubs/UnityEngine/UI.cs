// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Image, Text with a plain character grid, Button and the other controls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public struct UICharInfo { public Vector2 cursorPos; public float charWidth; }
    public struct UILineInfo { public int startCharIdx; public int height; public float topY; public float leading; }
    public struct UIVertex { public Vector3 position; public Vector3 normal; public Color32 color; public Vector2 uv0; }

    public struct TextGenerationSettings
    {
        public Font font; public Color color; public int fontSize; public float lineSpacing; public bool richText; public float scaleFactor;
        public FontStyle fontStyle; public TextAnchor textAnchor; public bool alignByGeometry; public bool resizeTextForBestFit;
        public int resizeTextMinSize, resizeTextMaxSize; public bool updateBounds; public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow; public Vector2 generationExtents; public Vector2 pivot; public bool generateOutOfBounds;
    }

    /// The plain grid of the stand-in Text. Every character of the string (index i = text[i]) gets one entry:
    /// a cell fontSize wide and fontSize*lineSpacing high; rows start at the rect's top-left corner
    /// (cursorPos = (rect.xMin + col*fontSize, rect.yMax - row*fontSize*lineSpacing), local to the Text's transform);
    /// a line holds floor(rect.width/fontSize) cells (at least 1) when horizontalOverflow is Wrap, otherwise no limit;
    /// '\n' ends a line; with rich text on, the tags <b> <i> <size=..> <color=..> <material=..> <quad ..> <a ..> and their
    /// closers take no cell (charWidth 0, placed where the next character goes). Alignment is not applied.
    public class TextGenerator
    {
        static readonly Regex s_tag = new Regex(@"\G</?(b|i|size|color|material|quad|a)(=[^>]*|\s[^>]*)?>", RegexOptions.Compiled);

        readonly List<UICharInfo> m_chars = new List<UICharInfo>();
        readonly List<UILineInfo> m_lines = new List<UILineInfo>();
        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }

        public IList<UICharInfo> characters => m_chars;
        public IList<UILineInfo> lines => m_lines;
        public IList<UIVertex> verts => new UIVertex[0];
        public int characterCount => m_chars.Count;
        public int characterCountVisible => m_chars.Count(c => c.charWidth > 0);
        public int lineCount => m_lines.Count;
        public int vertexCount => 0;
        public Rect rectExtents { get; private set; }
        public int fontSizeUsedForBestFit { get; private set; }

        public UICharInfo[] GetCharactersArray() => m_chars.ToArray();
        public UILineInfo[] GetLinesArray() => m_lines.ToArray();
        public void Invalidate() { m_chars.Clear(); m_lines.Clear(); }
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            var s = settings; s.horizontalOverflow = HorizontalWrapMode.Overflow;
            var g = new TextGenerator(); g.Populate(str, s);
            return g.m_chars.Count == 0 ? 0 : g.m_chars.Max(c => c.cursorPos.x + c.charWidth) - g.rectExtents.xMin;
        }
        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            var g = new TextGenerator(); g.Populate(str, settings);
            return g.lineCount * Math.Max(1, settings.fontSize) * (settings.lineSpacing == 0 ? 1 : settings.lineSpacing);
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            var ext = settings.generationExtents;
            var pivot = settings.pivot;
            Layout(str ?? "", Math.Max(1, settings.fontSize), settings.lineSpacing == 0 ? 1f : settings.lineSpacing, settings.richText,
                settings.horizontalOverflow == HorizontalWrapMode.Wrap, new Rect(-pivot.x * ext.x, -pivot.y * ext.y, ext.x, ext.y));
            fontSizeUsedForBestFit = settings.fontSize;
            return true;
        }
        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context) => Populate(str, settings);

        internal void Layout(string text, int fontSize, float lineSpacing, bool rich, bool wrap, Rect rect)
        {
            m_chars.Clear(); m_lines.Clear();
            rectExtents = rect;
            float rowH = fontSize * lineSpacing;
            int perLine = wrap ? Math.Max(1, (int)Math.Floor(rect.width / fontSize)) : int.MaxValue;
            int row = 0, col = 0;
            m_lines.Add(new UILineInfo { startCharIdx = 0, height = (int)rowH, topY = rect.yMax });
            int i = 0;
            while (i < text.Length)
            {
                if (rich && text[i] == '<')
                {
                    var m = s_tag.Match(text, i);
                    if (m.Success)
                    {
                        for (int k = 0; k < m.Length; k++) m_chars.Add(Cell(rect, row, col, rowH, fontSize, 0f));
                        i += m.Length;
                        continue;
                    }
                }
                char ch = text[i];
                if (ch == '\n')
                {
                    m_chars.Add(Cell(rect, row, col, rowH, fontSize, 0f));
                    row++; col = 0;
                    m_lines.Add(new UILineInfo { startCharIdx = i + 1, height = (int)rowH, topY = rect.yMax - row * rowH });
                    i++;
                    continue;
                }
                if (col >= perLine)
                {
                    row++; col = 0;
                    m_lines.Add(new UILineInfo { startCharIdx = i, height = (int)rowH, topY = rect.yMax - row * rowH });
                }
                m_chars.Add(Cell(rect, row, col, rowH, fontSize, fontSize));
                col++; i++;
            }
        }

        static UICharInfo Cell(Rect rect, int row, int col, float rowH, int fontSize, float width) =>
            new UICharInfo { cursorPos = new Vector2(rect.xMin + col * fontSize, rect.yMax - row * rowH), charWidth = width };
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color m_Color = Color.white;
        public bool m_RaycastTarget = true;
        public Material m_Material;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material material { get => m_Material; set => m_Material = value; }
        public virtual Material materialForRendering => material;
        public virtual Texture mainTexture => null;
        public RectTransform rectTransform => (RectTransform)transform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
        public int depth => -1;
        public static Material defaultGraphicMaterial => new Material((Shader)null) { name = "Default UI Material" };
        public virtual void SetAllDirty() { }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void SetNativeSize() { }
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) => raycastTarget;
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => color = targetColor;
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4 }

    public class VertexHelper : IDisposable
    {
        public int currentVertCount => 0;
        public int currentIndexCount => 0;
        public void Clear() { }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { }
        public void SetUIVertex(UIVertex vertex, int i) { }
        public void AddVert(UIVertex v) { }
        public void AddTriangle(int idx0, int idx1, int idx2) { }
        public void GetUIVertexStream(List<UIVertex> stream) => stream.Clear();
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { }
        public void Dispose() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
        public bool isMaskingGraphic;
        public virtual void RecalculateMasking() { }
        public virtual void RecalculateClipping() { }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
        public enum OriginHorizontal { Left = 0, Right = 1 }
        public enum OriginVertical { Bottom = 0, Top = 1 }
        public enum Origin360 { Bottom = 0, Right = 1, Top = 2, Left = 3 }

        public Sprite sprite;
        public Sprite overrideSprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public int fillOrigin;
        public bool fillClockwise = true;
        public bool fillCenter = true;
        public bool preserveAspect;
        public float alphaHitTestMinimumThreshold;
        float m_FillAmount = 1f;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public bool hasBorder => false;
        public float pixelsPerUnit => 100f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
        public override Texture mainTexture => texture;
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public float lineSpacing = 1f;
        public bool supportRichText = true;
        public bool alignByGeometry;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow = VerticalWrapMode.Truncate;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize = 10, resizeTextMaxSize = 40;
        [NonSerialized] TextGenerator m_Generator;
        [NonSerialized] TextGenerator m_GeneratorForLayout;

        public virtual string text
        {
            get => m_Text;
            set { m_Text = value ?? ""; SetVerticesDirty(); }
        }

        /// The character grid for the current text and rect (see TextGenerator).
        public TextGenerator cachedTextGenerator
        {
            get
            {
                m_Generator ??= new TextGenerator();
                var r = rectTransform.rect;
                m_Generator.Layout(text ?? "", Math.Max(1, fontSize), lineSpacing == 0 ? 1 : lineSpacing, supportRichText, horizontalOverflow == HorizontalWrapMode.Wrap, r);
                return m_Generator;
            }
        }
        public TextGenerator cachedTextGeneratorForLayout => m_GeneratorForLayout ??= new TextGenerator();
        public float pixelsPerUnit => 1f;
        public virtual float preferredWidth => new TextGenerator().GetPreferredWidth(text, GetGenerationSettings(Vector2.zero));
        public virtual float preferredHeight => new TextGenerator().GetPreferredHeight(text, GetGenerationSettings(rectTransform.rect.size));
        public virtual float minWidth => 0;
        public virtual float minHeight => 0;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            font = font, color = color, fontSize = fontSize, lineSpacing = lineSpacing, richText = supportRichText, scaleFactor = 1f,
            fontStyle = fontStyle, textAnchor = alignment, horizontalOverflow = horizontalOverflow, verticalOverflow = verticalOverflow,
            generationExtents = extents, pivot = rectTransform.pivot, resizeTextForBestFit = resizeTextForBestFit,
            resizeTextMinSize = resizeTextMinSize, resizeTextMaxSize = resizeTextMaxSize, updateBounds = true
        };
        public static Vector2 GetTextAnchorPivot(TextAnchor anchor) => new Vector2((int)anchor % 3 * 0.5f, 1f - (int)anchor / 3 * 0.5f);
        public void FontTextureChanged() { }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }

        /// Screen point of the centre of character INDEX's cell (UI is an overlay: the Text's world space is screen pixels).
        internal Vector2 CharScreenPoint(int index)
        {
            var chars = cachedTextGenerator.characters;
            if (index < 0 || index >= chars.Count) return (Vector2)transform.position;
            var c = chars[index];
            var local = new Vector3(c.cursorPos.x + Math.Max(1, fontSize) * 0.5f, c.cursorPos.y - Math.Max(1, fontSize) * lineSpacing * 0.5f, 0f);
            var w = transform.TransformPoint(local);
            return new Vector2(w.x, w.y);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphic => GetComponent<Graphic>();
        public virtual void ModifyMesh(VertexHelper vh) { }
    }
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
        public bool useGraphicAlpha = true;
    }
    public class Outline : Shadow { }
    public class PositionAsUV1 : BaseMeshEffect { }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, selectedColor = Color.white, disabledColor = Color.white, colorMultiplier = 1f, fadeDuration = 0.1f };
    }
    public struct SpriteState { public Sprite highlightedSprite, pressedSprite, selectedSprite, disabledSprite; }
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }

        [SerializeField] bool m_Interactable = true;
        public Graphic targetGraphic;
        public Transition transition = Transition.ColorTint;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public SpriteState spriteState;
        public Navigation navigation = Navigation.defaultNavigation;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public Animator animator => GetComponent<Animator>();
        public static Selectable[] allSelectablesArray => Object.FindObjectsOfType<Selectable>();

        /// interactable, and every CanvasGroup above allows it (as Unity's group rule).
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = Engine.FindComponent(t.gameObject, typeof(CanvasGroup)) as CanvasGroup;
                if (g != null && g.enabled)
                {
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) break;
                }
            }
            return true;
        }
        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        internal bool Press()
        {
            if (!IsActive() || !IsInteractable()) return false;
            m_OnClick.Invoke();
            return true;
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool AnyTogglesOn() => m_Toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(t => t.isOn);
        public void SetAllTogglesOff(bool sendCallback = true) { foreach (var t in m_Toggles.ToArray()) t.SetIsOn(false, sendCallback); }
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true) { foreach (var t in m_Toggles.ToArray()) if (t != toggle) t.SetIsOn(false, sendCallback); }
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition { None = 0, Fade = 1 }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group?.UnregisterToggle(this); m_Group = value; m_Group?.RegisterToggle(this); if (m_IsOn) m_Group?.NotifyToggleOn(this); }
        }
        public bool isOn { get => m_IsOn; set => SetIsOn(value, true); }
        public void SetIsOnWithoutNotify(bool value) => SetIsOn(value, false);
        internal void SetIsOn(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.ActiveToggles().All(t => t == this)) return;
            m_IsOn = value;
            if (value) m_Group?.NotifyToggleOn(this, sendCallback);
            if (graphic != null) graphic.gameObject.SetActive(value);
            if (sendCallback) onValueChanged.Invoke(value);
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
        protected override void Awake() { m_Group?.RegisterToggle(this); }
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        public RectTransform fillRect, handleRect;
        public Direction direction;
        public float minValue = 0f, maxValue = 1f;
        public bool wholeNumbers;
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public virtual float value { get => wholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
        public float normalizedValue
        {
            get => Mathf.Approximately(minValue, maxValue) ? 0 : Mathf.InverseLerp(minValue, maxValue, value);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }
        public virtual void SetValueWithoutNotify(float input) => Set(input, false);
        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue));
            if (wholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public RectTransform handleRect;
        public Direction direction;
        [SerializeField] float m_Value;
        public float size = 0.2f;
        public int numberOfSteps;
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float value { get => m_Value; set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        public enum ScrollbarVisibility { Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2 }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public float elasticity = 0.1f;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public float scrollSensitivity = 1f;
        public Scrollbar horizontalScrollbar, verticalScrollbar;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        [NonSerialized] public Vector2 velocity;
        [SerializeField] Vector2 m_Normalized = new Vector2(0f, 1f);

        public Vector2 normalizedPosition
        {
            get => m_Normalized;
            set { if (m_Normalized == value) return; m_Normalized = value; onValueChanged.Invoke(value); }
        }
        public float horizontalNormalizedPosition { get => m_Normalized.x; set => normalizedPosition = new Vector2(value, m_Normalized.y); }
        public float verticalNormalizedPosition { get => m_Normalized.y; set => normalizedPosition = new Vector2(m_Normalized.x, value); }
        public void StopMovement() => velocity = Vector2.zero;
        public virtual void Rebuild(CanvasUpdate executing) { }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
        public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        public Text textComponent;
        public Graphic placeholder;
        public ContentType contentType;
        public LineType lineType;
        public int characterLimit;
        public bool readOnly;
        [SerializeField] string m_Text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public bool isFocused => false;
        public string text
        {
            get => m_Text;
            set { var v = value ?? ""; if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit); if (v == m_Text) return; m_Text = v; if (textComponent != null) textComponent.text = v; onValueChanged.Invoke(v); }
        }
        public void SetTextWithoutNotify(string input) { m_Text = input ?? ""; if (textComponent != null) textComponent.text = m_Text; }
        public void ActivateInputField() { }
        public void DeactivateInputField() { }
    }

    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(1080, 1920);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;
        public float scaleFactor = 1f;
        public float referencePixelsPerUnit = 100f;
    }
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }
        public bool ignoreReversedGraphics = true;
        public BlockingObjects blockingObjects;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true, childForceExpandHeight = true, childControlWidth, childControlHeight, childScaleWidth, childScaleHeight;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public Corner startCorner;
        public Axis startAxis;
        public Constraint constraint;
        public int constraintCount = 2;
    }
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }
        public FitMode horizontalFit, verticalFit;
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
        public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
        public int layoutPriority = 1;
    }
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None = 0, WidthControlsHeight = 1, HeightControlsWidth = 2, FitInParent = 3, EnvelopeParent = 4 }
        public AspectMode aspectMode;
        public float aspectRatio = 1f;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect) => Engine.FindComponent(rect.gameObject, typeof(Text)) is Text t ? t.preferredWidth : rect.sizeDelta.x;
        public static float GetPreferredHeight(RectTransform rect) => Engine.FindComponent(rect.gameObject, typeof(Text)) is Text t ? t.preferredHeight : rect.sizeDelta.y;
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }
}
