/// <summary>
/// Runs the base start, then shows or hides the player UI by showPlayersUi.
/// </summary>
public class SimpleSceneManager : BaseSceneManager
{
    public bool showPlayersUi;

    protected override void Start()
    {
        base.Start();
        
        _canvasManager.ShowPlayerUI(showPlayersUi);
    }
}
