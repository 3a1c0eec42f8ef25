/*
 * For each stage, splits every stage foreground into those the stage accepts and those it rejects
 * via CanUseForeground. Each split becomes text lines, and Start logs all stages together as one
 * report.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Logs all the foregrounds that are disallowed from each stage. See `DisabledForegrounds` on `StageInfo`.
/// </summary>
public class StageForegroundCompatibilityTest : SafeBehaviour
{
    /// <summary>
    /// When set, each stage prints the shorter description where possible instead of both lists.
    /// </summary>
    public bool abbreviated;

    private StageInfoManager _infoManager;
    private SceneComponentsManager _componentManager;

    protected override void Initialize()
    {
        base.Initialize();
        _infoManager = Managers.StageInfo;
        _componentManager = Managers.SceneComponents;
    }

    void Start()
    {
        string report = string.Empty;
        for (int i = 0; i < _infoManager.stages.Length; i++)
        {
            report += ProcessStage(_infoManager.stages[i]);
        }

        Log.Debug(report);
    }

    private string ProcessStage(StageInfo stage)
    {
        string report = "\n" + stage.name + ":\n";
        List<SceneComponent> accepted = new List<SceneComponent>();
        List<SceneComponent> rejected = new List<SceneComponent>();

        for (int i = 0; i < _componentManager.stageForegrounds.Length; i++)
        {
            SceneComponent foreground = _componentManager.stageForegrounds[i];
            if (stage.CanUseForeground(foreground))
            {
                accepted.Add(foreground);
            }
            else
            {
                rejected.Add(foreground);
            }
        }

        if (abbreviated)
        {
            // Rejected is tested first, so if both lists are under 5 the EXCEPT form wins. With 20
            // foregrounds and 3 rejected, the line is "Can use all EXCEPT: A, B, C."; with only 4
            // accepted it becomes "Can ONLY use"; if both lists hold 5 or more, both lines print.
            if (rejected.Count == 0)
            {
                report += "Can use all.\n";
            }
            else if (rejected.Count < 5)
            {
                report += AddForegrounds(rejected, "Can use all EXCEPT");
            }
            else if (accepted.Count < 5)
            {
                report += AddForegrounds(accepted, "Can ONLY use");
            }
            else
            {
                report += AddForegrounds(accepted, "Can use");
                report += AddForegrounds(rejected, "Can NOT use");
            }
        }
        else
        {
            report += AddForegrounds(accepted, "Can use");
            report += AddForegrounds(rejected, "Can NOT use");
        }

        return report;
    }

    private string AddForegrounds(List<SceneComponent> foregrounds, string title)
    {
        string report = string.Empty;

        // An empty list yields an empty string, so no line appears for it.
        if (foregrounds.Count > 0)
        {
            report += $"{title}: ";
            report += foregrounds[0].name;
            for (int i = 1; i < foregrounds.Count; i++)
            {
                report += $", {foregrounds[i].name}";

            }
            // Applied to the whole joined line, so a name such as "Lava Foreground" prints as
            // "Lava".
            report = report.Replace(" Foreground", string.Empty);
            report += ".\n";
        }

        return report;
    }
}
