/*
 * Groups hints under one transform so they can be shown, hidden, recoloured or given new text
 * together. A three-state field tracks Hidden, Waiting and Shown. A delayed Show moves a hidden
 * group to Waiting, and Update shows it once the delay has passed. Hints added later take on the
 * group's current visibility.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils.Data;

public class HintGroup : PoolObject
{
    private List<Hint> _hints = new List<Hint>();
    /// <summary>
    /// The group starts Shown, so hints added before any Show call are visible.
    /// </summary>
    private HintGroupState _state = HintGroupState.Shown;
    private float _showTime;

    private enum HintGroupState
    {
        Hidden,
        Waiting,
        Shown
    }

    private void Update()
    {
        if (_state == HintGroupState.Waiting && Time.time > _showTime)
        {
            Show(true);
        }
    }

    public void AddHint(Hint hint)
    {
        hint.transform.SetParent(transform, false);
        // A Waiting group counts as not shown, so new hints stay hidden until the delayed show
        // fires.
        hint.Show(_state == HintGroupState.Shown);
        _hints.Add(hint);
    }

    /// <summary>
    /// Removes only the first hint whose target matches by reference and returns it without
    /// destroying it, or returns null if none matches.
    /// </summary>
    public Hint RemoveHint(IBounded pointAt)
    {
        Hint ret = null;
        for (int n = 0; n < _hints.Count && ret == null; n++)
        {
            if (_hints[n].GetPointAt() == pointAt)
            {
                ret = _hints[n];
                _hints.RemoveAt(n);
            }
        }
        return ret;
    }

    public void SetHintsText(string hintsText)
    {
        for (int n = 0; n < _hints.Count; n++)
        {
            if (!_hints[n].IsNull())
            {
                _hints[n].text.text = hintsText;
            }
        }
    }

    public void SetColor(Color color)
    {
        for (int n = 0; n < _hints.Count; n++)
        {
            if (!_hints[n].IsNull())
            {
                _hints[n].SetColor(color);
            }
        }
    }

    public void Show(bool show)
    {
        _state = show ? HintGroupState.Shown : HintGroupState.Hidden;
        for (int n = 0; n < _hints.Count; n++)
        {
            _hints[n].Show(show);
        }
    }

    public void Show(bool show, float delay)
    {
        // A delayed show does nothing if the group is already Shown or Waiting, so a pending delay
        // is not restarted.
        if (show == false)
        {
            Show(false);
        }
        else if (_state == HintGroupState.Hidden)
        {
            _state = HintGroupState.Waiting;
            _showTime = Time.time + delay;
        }
    }
}
