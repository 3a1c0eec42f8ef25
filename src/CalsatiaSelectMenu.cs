/// <summary>
/// Builds a one-row selection grid with one option per entry of
/// Managers.PlayerInfo.GetCalsatiasInfo(), sizing the grid before Initialize fills it. Exiting
/// resets the game flow and puts the scene back into Playing.
/// </summary>
public class CalsatiaSelectMenu : MultiPlayerMenu
{
    public CalsatiaSelectOption optionPrefab;
    
    /// <summary>
    /// One column per calsatia, all in a single row.
    /// </summary>
    protected override void InitializeSize()
    {
        // Column count comes from the same list that Initialize iterates, so each created option
        // gets its own column. An empty list gives zero columns.
        _columns = Managers.PlayerInfo.GetCalsatiasInfo().Count;
        _rows = 1;
    }

    protected override void Initialize()
    {
        base.Initialize();

        var calsatias = Managers.PlayerInfo.GetCalsatiasInfo();
        int counter = 0;
        foreach (var calsatia in calsatias)
        {
            // counter is passed as the overall position, so options are numbered in list order
            // along the single row.
            CreateOptionInOverallPosition(optionPrefab, counter).Initialize(calsatia);
            counter++;
        }
    }
    
    public override CommandResultEnum Exit(int playerSlot)
    {
        Managers.GameFlow.ResetGame(false);
        Managers.Scene.SetPlayState(PlayStateEnum.Playing);
        return CommandResultEnum.Cancel;
    }
    
    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.CalsatiaSelect;
    }
}
