/*
 * Lays out a row of kill icons, one per registered objective, sorted by icon order and centred on
 * the display, with a background sized to fit them. RegisterObjective creates each icon through
 * the canvas manager. It re-lays the row only once Start has done the first layout. Elite icons
 * get an outline whose warning colour is driven by a looping coroutine. Other icons get a fixed
 * dark grey outline, which an elite icon also gets when it is removed. Positions are read and set
 * net of a small vertical offset derived from the tallest icon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Utils.Components;
using Utils.General;

public class KillsDisplay : BaseDisplay
{
    private static readonly Color OutlineColor = Colors.DarkGray;
    private const float ExtraBackgroundWidth = 16;
    private const float ExtraBackgroundHeight = 8;
    private const float MinBackgroundWidth = 32;
    public KillIcon killIconPrefab;
    public Image background;
    private PoolManager _pool;
    private CanvasManager _canvasManager;
    private PreferencesManager _preferencesManager;
    private List<KillIcon> _icons = new List<KillIcon>();
    private List<KillIcon> _eliteIcons = new List<KillIcon>();
    private bool _iconsAlreadyPositioned = false;
    private float _yOffset;
    private Coroutine _eliteAuraCoroutine;

    protected override void Initialize()
    {
        base.Initialize();
        _pool = Managers.Pool;
        _canvasManager = Managers.Canvas;
        _preferencesManager = Managers.Preferences;
        killIconPrefab.EnsurePreloaded(_pool, -1);
    }

    private void Start()
    {
        RepositionIcons();
    }

    public void RegisterObjective(IObjective objective)
    {
        EnsureInitialized();
        KillIcon icon = _canvasManager.CreateUI<KillIcon>(UILayerEnum.ActionUI, killIconPrefab);
        icon.transform.SetParent(transform, false);
        icon.Initialize(objective);
        _icons.Add(icon);
        if (objective.IsElite())
        {
            _eliteIcons.Add(icon);
        }
        else
        {
            icon.SetOutline(OutlineColor, 1);
        }
        // The sort uses KillIcon.CompareTo. List.Sort is not stable, so icons with equal order may
        // change places.
        _icons.Sort();
        // Before Start runs, icons are only collected; Start then lays them all out at once.
        if (_iconsAlreadyPositioned)
        {
            RepositionIcons();
        }
    }

    /// <summary>
    /// Places icons left to right so that the row is centred on x = 0. For example, widths of 10,
    /// 20 and 30 give a total of 60, the left edge starts at -30, and the centres land at -25, -10
    /// and 15.
    /// </summary>
    private void RepositionIcons()
    {
        float totalWidth = 0;
        for (int n = 0; n < _icons.Count; n++)
        {
            totalWidth += _icons[n].enemyImage.preferredWidth;
        }

        float left = -totalWidth / 2;
        float loopHeight = 0;
        float maxHeight = 0;
        for (int n = 0; n < _icons.Count; n++)
        {
            loopHeight = _icons[n].enemyImage.preferredHeight;
            maxHeight = Mathf.Max(maxHeight, loopHeight);
            float width = _icons[n].enemyImage.preferredWidth / 2;
            left += width;
            _icons[n].transform.localPosition = new Vector2(left, 0);
            left += width;
        }
        if (_icons.Count > 0)
        {
            background.enabled = true;
            Vector2 size = background.rectTransform.sizeDelta;
            // The background is at least MinBackgroundWidth wide. A total of 60 gives 76, while a
            // single 10-wide icon gives max(32, 26) = 32. Its height is the tallest icon plus 8.
            size.x = Mathf.Max(MinBackgroundWidth, totalWidth + ExtraBackgroundWidth);
            size.y = maxHeight + ExtraBackgroundHeight;
            background.rectTransform.sizeDelta = size;
            // The vertical offset is 5% of the tallest icon's height, so an icon 20 high gives an
            // offset of 1.
            SetYOffset(maxHeight / 2 * 0.1f);
        }
        else
        {
            background.enabled = false;
        }
        // The aura coroutine is started once and left running. When no elites remain,
        // SetEliteAuraIntensity loops over an empty list.
        if (_eliteIcons.Count > 0 && _eliteAuraCoroutine == null)
        {
            _eliteAuraCoroutine = StartCoroutine(EliteAuraCoroutine());
        }
        _iconsAlreadyPositioned = true;
    }

    /// <summary>
    /// Marks the first matching icon with a kill or flee overlay but leaves it in the row, so the
    /// layout does not shift. Returns whether a match was found.
    /// </summary>
    public bool RemoveObjective(IObjective objective, bool fled)
    {
        bool ret = false;
        for (int n = 0; n < _icons.Count && ret == false; n++)
        {
            if (_icons[n].GetObjective() == objective)
            {
                _icons[n].ObjectiveRemoved(fled);
                ret = true;
                if (_eliteIcons.Contains(_icons[n]))
                {
                    _eliteIcons.Remove(_icons[n]);
                    // Once an icon is no longer in the elite list, the coroutine stops touching
                    // it, so the static outline is put back here.
                    _icons[n].SetOutline(OutlineColor, 1);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// The position is read under the old offset and written under the new one. The logical
    /// position stays the same and only the visual shift changes.
    /// </summary>
    private void SetYOffset(float offset)
    {
        Vector2 position = GetPosition();
        _yOffset = offset;
        SetPosition(position);
    }

    public override void SetPosition(Vector2 position)
    {
        base.SetPosition(position + Vector2.up * _yOffset);
    }

    public override Vector2 GetPosition()
    {
        return base.GetPosition() - Vector2.up * _yOffset;
    }

    /** Coroutines **/
    private IEnumerator EliteAuraCoroutine()
    {
        // TimeUtils.SawCoroutine supplies the intensity values passed to SetEliteAuraIntensity.
        yield return TimeUtils.SawCoroutine(SetEliteAuraIntensity, 0.5f, true);
    }

    /** Other methods **/
    private void SetEliteAuraIntensity(float intensity)
    {
        for (int n = 0; n < _eliteIcons.Count; n++)
        {
            _eliteIcons[n].SetOutline(_preferencesManager.GetWarningColor(intensity), 1);
        }
    }
}
