using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Rich text whose &lt;a href=NAME&gt;...&lt;/a&gt; links raise onLinkClick(NAME) when a click lands on one
/// of the link's drawn characters.
/// </summary>
public class TestClickRichText : Text, IPointerClickHandler
{
    public UnityEvent<string> onLinkClick = new UnityEvent<string>();

    private static readonly Regex linkRegex = new Regex("<a href=\"?([^\">\\s]+)\"?>(.*?)</a>", RegexOptions.Singleline);

    public void OnPointerClick(PointerEventData eventData)
    {
        int index = GetCharIndex(eventData.position);
        if (index < 0) return;
        foreach (Match match in linkRegex.Matches(text))
        {
            Group inner = match.Groups[2];
            if (index >= inner.Index && index < inner.Index + inner.Length)
            {
                onLinkClick.Invoke(match.Groups[1].Value);
                return;
            }
        }
    }

    /// <summary>
    /// The index in text of the drawn character (tags take no room) whose cell holds the screen point,
    /// or -1.
    /// </summary>
    private int GetCharIndex(Vector2 screenPos)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, null, out local);
        IList<UICharInfo> chars = cachedTextGenerator.characters;
        float height = fontSize * lineSpacing;
        for (int i = 0; i < chars.Count; i++)
        {
            UICharInfo info = chars[i];
            if (info.charWidth <= 0) continue;
            if (local.x >= info.cursorPos.x && local.x < info.cursorPos.x + info.charWidth
                && local.y <= info.cursorPos.y && local.y > info.cursorPos.y - height)
            {
                return i;
            }
        }
        return -1;
    }
}
