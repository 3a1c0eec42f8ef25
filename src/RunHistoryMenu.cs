/*
 * Lists past runs from the saved run history as a header row followed by up to ten rows, above
 * sort and Calsatia filter selectors and a Back option. Start adds the options, then takes eleven
 * run displays from the pool and stacks them in equal vertical bands below and above
 * maxRunYAnchor. FullRefresh filters and sorts the history by the current filter and sort fields
 * and loads the result into the rows. Each setter stores its value and calls FullRefresh, so the
 * rows always match the current filter and sort state.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Menu that displays the last runs completed by the player.
///
/// This implementation is a fixed menu with 10 runs displayed at any given moment.
/// </summary>
public class RunHistoryMenu : SubMenu {

    /// <summary>
    /// Number of run rows. The display list holds one more entry, for the header.
    /// </summary>
    private const int DisplayedRuns = 10;

    /// <summary>
    /// Top Y anchor of the option grid; GetOptionAnchor counts rows down from here.
    /// </summary>
    private const float MaxFilterYAnchor = 1f;

    /// <summary>
    /// Anchor difference between two consecutive filter options in the Y axis.
    /// </summary>
    public float filterYAnchorSpacing = 0.05f;

    /// <summary>
    /// Maximum anchor of the run display area in the Y axis. This will be the anchor of the first option.
    /// </summary>
    public float maxRunYAnchor = 0.6f;

    public PastRunDisplay runDisplayPrefab;

    public TextMenuOption menuOptionPrefab;

    public SelectorMenuOption filterOptionPrefab;

    public Sprite selectionCursor;

    public Sprite noSelectionIcon;

    public Sprite sortByScrapIcon;

    public Sprite sortByTimeIcon;

    /// <summary>
    /// Height of one row band, set in Start as maxRunYAnchor / DisplayedRuns, for example 0.6 / 10
    /// = 0.06.
    /// </summary>
    private float _runAnchorSpacing;

    /// <summary>
    /// Index 0 is the header row; indices 1 to 10 hold runs in display order.
    /// </summary>
    private List<PastRunDisplay> _runDisplays = new List<PastRunDisplay>();

    private RunHistorySortEnum _sortingOrder;

    private CalsatiaType _filterByCalsatia;

    private MultiplayerFilterEnum _filterByMultiplayer;

    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool, instances);
        runDisplayPrefab.EnsurePreloaded(pool);
        menuOptionPrefab.EnsurePreloaded(pool);
        filterOptionPrefab.EnsurePreloaded(pool);
    }

    protected override void Start() {
        // Must be computed before the loop below, because PositionRunDisplay reads it through
        // GetYAnchor.
        _runAnchorSpacing = maxRunYAnchor / DisplayedRuns;

        AddOptionFromPrefab(filterOptionPrefab, new PastRunSortingOrderCommand(this), false);
        AddOptionFromPrefab(filterOptionPrefab, new PastRunCalsatiaFilterCommand(this), false);
        AddBackOption(menuOptionPrefab, true);

        base.Start();

        // Creates DisplayedRuns + 1 displays: the header at index 0 and the ten run rows after it.
        for (int i = 0; i < DisplayedRuns + 1; i++) {
            PastRunDisplay runDisplay = _pool.PopFromPool<PastRunDisplay>(runDisplayPrefab, transform, true, true);
            _runDisplays.Add(runDisplay);
            PositionRunDisplay(runDisplay, i);
        }

        _runDisplays[0].SetAsHeader(true);

        FullRefresh();
    }

    public void FullRefresh() {
        List<RunState> runHistory = Managers.Save.RunHistory;

        // Filter by any active filters
        if (_filterByCalsatia != CalsatiaType.Unknown) {
            // Unknown means no Calsatia filter is applied.
            runHistory = runHistory.FindAll(run => run.OnlyUsesCalsatia(_filterByCalsatia));
        }
        if (_filterByMultiplayer != MultiplayerFilterEnum.All) {
            // SinglePlayer keeps runs with maxSimultaneousPlayers == 1; the other filter value
            // keeps every run where that count is not 1.
            bool singlePlayer = _filterByMultiplayer == MultiplayerFilterEnum.SinglePlayer;
            runHistory = runHistory.FindAll(run => (run.maxSimultaneousPlayers == 1) == singlePlayer);
        }

        // Sort runs as necessary
        switch (_sortingOrder) {
            case RunHistorySortEnum.Scrap: {
                // Leave sort order as-is, but reverse it to show highest absolute scrap first
                runHistory.Sort((run1, run2) => (run2.scrapCollected - run1.scrapCollected));
                break;
            }
            case RunHistorySortEnum.Time: {
                // Only consider runs that were 100% completed
                runHistory = runHistory.FindAll(run =>
                    run.worldTierStarted == 1
                    && run.currentState == RunState.RunStateEnum.Succeeded
                );
                // Sorts ascending by scaledPlayTime. The difference is scaled by 100 and truncated
                // to int, so runs of 12.345 and 12.34 give 0.5, which truncates to 0, and compare
                // as equal.
                runHistory.Sort((run1, run2) => (int)((run1.scaledPlayTime - run2.scaledPlayTime) * 100f));
                break;
            }
        }

        // Result i goes into _runDisplays[i + 1] to skip the header. Rows past the end of the
        // filtered list are hidden, and runs past the tenth are not shown.
        for (int i = 0; i < DisplayedRuns; i++) {
            bool display = i < runHistory.Count;
            PastRunDisplay runDisplay = _runDisplays[i + 1];
            runDisplay.SetGameObjectActive(display);
            if (display) {
                runDisplay.SetRun(runHistory[i]);
            }
        }

        Refresh();
    }

    protected override void PositionOptions() {
        base.PositionOptions();

        // _backOption is set by AddBackOption in Start. base.PositionOptions first applies
        // backOptionOffset, then this pins the option full width along the bottom edge.
        RectTransform backTransform = _backOption.GetComponent<RectTransform>();
        backTransform.anchorMin = new Vector2(0f, 0f);
        backTransform.anchorMax = new Vector2(1f, 0f);
        backTransform.FitToAnchors();
    }

    private void PositionRunDisplay(PastRunDisplay runDisplay, int index) {
        RectTransform runTransform = runDisplay.GetComponent<RectTransform>();
        // For index 1, min is 0.6 and max is 0.66. For the header at index 0, min is 0.66 and max
        // is 0.72, so the header sits just above the run area.
        runTransform.anchorMin = new Vector2(0f, GetYAnchor(index - 1));
        runTransform.anchorMax = new Vector2(1f, GetYAnchor(index - 2));
        runTransform.FitToAnchors();
    }

    private float GetYAnchor(int index) {
        return maxRunYAnchor - _runAnchorSpacing * index;
    }

    public override void Refresh() {
        base.Refresh();

        for (int i = 0; i < _runDisplays.Count; i++) {
            _runDisplays[i].Refresh();
        }
    }

    /// <summary>
    /// Each setter reruns FullRefresh, so a change to the sort order or a filter shows at once.
    /// </summary>
    public void SetSortingOrder(RunHistorySortEnum sortingOrder) {
        _sortingOrder = sortingOrder;
        FullRefresh();
    }

    public void SetFilterByCalsatia(CalsatiaType calsatia) {
        _filterByCalsatia = calsatia;
        FullRefresh();
    }

    public void SetFilterByMultiplayer(MultiplayerFilterEnum multiplayerFilter) {
        _filterByMultiplayer = multiplayerFilter;
        FullRefresh();
    }

    public RunHistorySortEnum GetSortingOrder() {
        return _sortingOrder;
    }

    public CalsatiaType GetFilterByCalsatia() {
        return _filterByCalsatia;
    }

    public MultiplayerFilterEnum GetFilterByMultiplayer() {
        return _filterByMultiplayer;
    }

    public override Vector2 GetOptionAnchor(Vector2i position) {
        // The X value is the column as given, and Y drops by filterYAnchorSpacing per row. For
        // example, with spacing 0.05, position (0, 2) gives (0, 0.9).
        return new Vector2(position.x, MaxFilterYAnchor - position.y * filterYAnchorSpacing);
    }

    public override MenuTypeEnum GetMenuType() {
        return MenuTypeEnum.RunHistory;
    }
}
