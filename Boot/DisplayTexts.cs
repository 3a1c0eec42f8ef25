// The start's screen for a run with no display: the texts that the active UI shows (active, under no
// disabled canvas), in hierarchy order.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class DisplayTexts
{
    public static List<string> Texts()
    {
        var texts = new List<string>();
        foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            foreach (Text text in root.GetComponentsInChildren<Text>())
            {
                if (text.isActiveAndEnabled && !string.IsNullOrWhiteSpace(text.text)
                    && text.GetComponentsInParent<Canvas>().All(canvas => canvas.enabled))
                {
                    texts.Add(text.text.Replace("\n", " "));
                }
            }
        }
        return texts;
    }
}
