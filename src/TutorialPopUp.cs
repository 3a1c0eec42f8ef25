/*
 * Shows a `TutorialPage`, obtained from the tutorial manager for a `TutorialContent`, inside a
 * pooled pop-up, and handles paging and dismissal. `SetTutorialContent` parents and sizes the page
 * and shows a page counter. `Update` polls input each frame to dismiss or to flip pages, and
 * flipping rebuilds the page through `SetTutorialContent`. `SetMode` chooses the visuals and
 * starts a coroutine that gates dismissal. In popup mode the gate reads `_page`, so content must
 * be set before the mode.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tutorial pop-up for information.
/// </summary>
public class TutorialPopUp : PoolObject
{
    /// <summary>
    /// Real-time seconds that a popup-mode tutorial waits before dismissal is allowed.
    /// </summary>
    private const float EnableInputDelay = 1f;

    public Text pageCountDisplay;
    public Text dismissText;
    public Image border;
    public Image darkFilter;

    private MenuInputDirection _horizontal = new MenuInputDirection();
    private TutorialManager _tutorialManager;
    private TimeManager _timeManager;
    private AllInputs _allInputs;
    private TutorialMode _mode;
    private TutorialContent _content;
    private TutorialPage _page;
    private int _pageCount;
    private bool _dismissEnabled;
    /// <summary>
    /// False only while the popup-mode delay coroutine is waiting; every other mode sets it true
    /// immediately.
    /// </summary>
    private bool _gracePeriodElapsed;

    /// <summary>
    /// Retrieves core references.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _tutorialManager = Managers.Tutorial;
        _timeManager = Managers.Time;
        _allInputs = Managers.Input.GetAllInputs();
    }

    /// <summary>
    /// Updates dismissal and page logic.
    /// </summary>
    private void Update()
    {
        _horizontal.Update(_allInputs.GetAxes().x);

        // Dismissal is checked first, so a frame that dismisses never also changes page.
        if(_dismissEnabled && _allInputs.DequeueDismiss(true) != null)
        {
            Dismiss();
        }
        else if(_horizontal.GetValue() != 0)
        {
            ChangePage(_page, _horizontal.GetValue());
        }
    }

    /// <summary>
    /// Returns the current tutorial content.
    /// </summary>
    public TutorialContent GetTutorialContent()
    {
        return _content;
    }

    /// <summary>
    /// Sets the content for the tutorial pop-up.
    /// </summary>
    public void SetTutorialContent(TutorialContent content)
    {
        _content = content;
        // The manager returns a page matching both the type and `content.page`, so paging works by
        // changing `content.page` and calling this again.
        TutorialPage tutorialPage = _tutorialManager.GetTutorialPage(content);
        if (tutorialPage != null)
        {
            _page = tutorialPage;
            tutorialPage.transform.SetParent(transform, true);
            tutorialPage.ResetScale();
            tutorialPage.transform.localPosition = Vector3.zero;
            // The pop-up takes on the page's size, so differently sized pages resize the frame.
            _rectTransform.sizeDelta = tutorialPage.GetSize();
            _pageCount = _tutorialManager.GetPageCount(content.tutorialType);
        }
        else
        {
            Log.Err($"Tutorial '{content.tutorialType}' page {content.page} not found.");
            // With no page found, a count of 0 hides the counter and makes `ChangePage` do
            // nothing. `_page` keeps its previous value.
            _pageCount = 0;
        }

        string pageCountText = string.Empty;
        if (_pageCount > 1)
        {
            // The index is shown 1-based; for example, page index 0 of 3 is shown with the numbers
            // 1 and 3.
            pageCountText = string.Format(TutorialStrings.PageCount, content.page + 1, _pageCount);
            pageCountText = "[hl][back][/hl] " + pageCountText + " [hl][forward][/hl]";
        }
        pageCountDisplay.text = pageCountText;
    }

    /// <summary>
    /// Changes the displayed page.
    /// </summary>
    private void ChangePage(TutorialPage currentPage, int offset)
    {
        if (_pageCount > 1)
        {
            // The shared `_content` is changed in place, so the manager and `GetTutorialContent`
            // see the new page index.
            _content.page += offset;
            _content.page = NumberExtensions.Loop(_content.page, _pageCount);
            // The old page is removed before the new one is fetched, so only one page stays
            // parented under the pop-up.
            currentPage.Remove(RemoveReasonEnum.Reinitialization);
            SetTutorialContent(_content);
            Managers.Haptics.OnMenuMove(_content.playerSlot);
            // Runs after the new page is set, because the last-page test reads the new
            // `_page.page`.
            UpdateDismissPrompt();
        }
    }

    /// <summary>
    /// Sets whether this is a popup or in the pause menu mode.
    /// </summary>
    public void SetMode(TutorialMode mode)
    {
        _mode = mode;
        bool isPopup = mode == TutorialMode.Popup;
        border.enabled = isPopup;
        darkFilter.enabled = mode.FromPause();
        // For non-popup modes the coroutine finishes without yielding, so dismissal becomes
        // available at once.
        StartCoroutine(DelayInputEnableCoroutine(isPopup));
    }

    /// <summary>
    /// Waits before checking dismissals.
    /// </summary>
    private IEnumerator DelayInputEnableCoroutine(bool isPopup)
    {
        if (isPopup)
        {
            _gracePeriodElapsed = false;
            UpdateDismissPrompt();
            yield return _timeManager.WaitForSecondsRealtime(EnableInputDelay);
        }
        _gracePeriodElapsed = true;
        UpdateDismissPrompt();
    }

    /// <summary>
    /// Sets the dismiss prompt text.
    /// </summary>
    private void UpdateDismissPrompt()
    {
        // Check if pressing Enter will dismiss the tutorial.
        _dismissEnabled = true;
        if (_mode == TutorialMode.Popup)
        {
            // Popups can only be closed on the last page after the delay. For example, with 3
            // pages only page index 2 qualifies.
            _dismissEnabled = _gracePeriodElapsed && _page.page == _pageCount - 1;
        }

        if (_dismissEnabled)
        {
            // The prompt says next rather than close while more tutorials are queued behind this
            // one.
            dismissText.text = (Managers.Tutorial.AreTutorialsQueued()) ? UIStrings.NextPrompt : UIStrings.ClosePrompt;
        }
        else
        {
            dismissText.text = string.Empty;
        }
    }

    /// <summary>
    /// Destroys the tutorial pop-up.
    /// </summary>
    private void Dismiss()
    {
        Managers.Haptics.OnMenuCommand(CommandResultEnum.Ok, _content.playerSlot);
        // The manager is notified before the pop-up deactivates itself.
        _tutorialManager.OnDismiss(this);
        SetGameObjectActive(false);
    }
}
