// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Image, Text with a plain character grid, Outline and Button.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UICharInfo { public Vector2 cursorPos; public float charWidth; }

    /// The plain grid of the stand-in Text. Every character of the string (index i = text[i]) gets one entry: a cell fontSize wide
    /// and fontSize*lineSpacing high; rows start at the rect's top-left corner (cursorPos = (rect.xMin + col*fontSize,
    /// rect.yMax - row*fontSize*lineSpacing), local to the Text's transform); a line holds floor(rect.width/fontSize) cells
    /// (at least 1); '\n' ends a line; the rich-text tags <b> <i> <size=..> <color=..> <material=..> <quad ..> <a ..> and their
    /// closers take no cell (charWidth 0, placed where the next character goes). Alignment is not applied.
    public class TextGenerator
    {
        internal static readonly Regex s_tag = new Regex(@"</?(b|i|size|color|material|quad|a)(=[^>]*|\s[^>]*)?>");
        readonly List<UICharInfo> m_chars = new List<UICharInfo>();

        public IList<UICharInfo> characters => m_chars;

        internal void Layout(string text, int fontSize, float lineSpacing, Rect rect)
        {
            m_chars.Clear();
            float rowH = fontSize * lineSpacing;
            int perLine = Math.Max(1, (int)Math.Floor(rect.width / fontSize)), row = 0, col = 0;
            UICharInfo Cell(float width) => new UICharInfo { cursorPos = new Vector2(rect.xMin + col * fontSize, rect.yMax - row * rowH), charWidth = width };
            for (int i = 0; i < text.Length; i++)
            {
                var m = text[i] == '<' ? s_tag.Match(text, i) : null;
                if (m != null && m.Success && m.Index == i)
                {
                    for (int k = 0; k < m.Length; k++) m_chars.Add(Cell(0f));
                    i += m.Length - 1;
                }
                else if (text[i] == '\n') { m_chars.Add(Cell(0f)); row++; col = 0; }
                else
                {
                    if (col >= perLine) { row++; col = 0; }
                    m_chars.Add(Cell(fontSize));
                    col++;
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        public virtual void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public int fontSize = 14;
        public float lineSpacing = 1f;
        [NonSerialized] TextGenerator m_Generator;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }

        /// The character grid for the current text and rect (see TextGenerator).
        public TextGenerator cachedTextGenerator
        {
            get
            {
                m_Generator ??= new TextGenerator();
                m_Generator.Layout(text, Math.Max(1, fontSize), lineSpacing == 0 ? 1 : lineSpacing, rectTransform.rect);
                return m_Generator;
            }
        }

        /// Screen point of the centre of character INDEX's cell (UI is an overlay: the Text's world space is screen pixels).
        internal Vector2 CharScreenPoint(int index)
        {
            var c = cachedTextGenerator.characters[index];
            return transform.TransformPoint(new Vector3(c.cursorPos.x + Math.Max(1, fontSize) * 0.5f, c.cursorPos.y - Math.Max(1, fontSize) * lineSpacing * 0.5f, 0f));
        }
    }

    public class Outline : UIBehaviour { }

    public class Button : UIBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;
    }
}
