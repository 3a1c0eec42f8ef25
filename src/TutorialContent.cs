/// <summary>
/// The information that constitutes a tutorial page and its data.
/// </summary>
public class TutorialContent
{
    /// <summary>
    /// The tutorial type.
    /// </summary>
    public TutorialType tutorialType;

    /// <summary>
    /// The player slot.
    /// </summary>
    public int playerSlot;

    /// <summary>
    /// The page index.
    /// </summary>
    public int page;

    /// <summary>
    /// The data for the tutorial page.
    /// </summary>
    public int data;

    /// <summary>
    /// Creates a tutorial.
    /// </summary>
    public TutorialContent(TutorialType tutorial, int playerSlot, int page = 0, int data = -1)
    {
        this.tutorialType = tutorial;
        this.playerSlot = playerSlot;
        this.page = page;
        // The data is passed to pages that override SetData. A value of -1 is the default when
        // none is given.
        this.data = data;
    }
}
