/*
 * Text helpers for UI: wrapping text in rich-text color tags, measuring a Text component's
 * preferred size, and formatting cooldowns and durations.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class StringUtils {
    private const string HighlightString = "<color=#{0}>{1}</color>";
    public static string Highlight(this string text) {
        return Highlight(text, Colors.HighlightColor);
    }

    public static string Disable(this string text) {
        return Highlight(text, Colors.DisableColor);
    }

    public static string Highlight(this string text, Color color) {
        // ToHtmlStringRGB gives six hex digits with no alpha and no '#', so the format string adds
        // the '#'. For example, red yields <color=#FF0000>text</color>.
        return string.Format(HighlightString, ColorUtility.ToHtmlStringRGB(color), text);
    }

    /// <summary>
    /// One generator is shared by every GetTextSize call rather than being created per call.
    /// </summary>
    private static readonly TextGenerator textGenerator = new TextGenerator();

    public static Vector2 GetTextSize(this Text text) {
        TextGenerationSettings settings = text.GetGenerationSettings(text.rectTransform.rect.size);
        return new Vector2(textGenerator.GetPreferredWidth(text.text, settings), textGenerator.GetPreferredHeight(text.text, settings));
    }

    public static string FormatCooldownNumber(float number) {
        string result;
        // Values below 0.9 show one decimal after 0.1 is added, so 0 shows 0.1 and 0.42 shows 0.5.
        // Larger values round to a whole number, so 0.9 shows 1 and 3.6 shows 4.
        if(number < 0.9f) {
            result = string.Format("{0:0.0}", number + 0.1f);
        }
        else {
            result = string.Format("{0:0}", number);
        }
        return result;
    }
    public static string FormatTimeSpan(this float seconds) {
        TimeSpan time = TimeSpan.FromSeconds(seconds);
        // TimeSpan.Hours runs from 0 to 23 and leaves out whole days, so 3725 s shows 1:02:05 and
        // 90061 s (1 day, 1 h, 1 min, 1 s) shows 1:01:01.
        return string.Format("{0:D1}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
    }
}
