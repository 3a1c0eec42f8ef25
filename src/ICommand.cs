using UnityEngine;

/// <summary>
/// Menu commands are per player slot, and OnCommand's result decides the menu flow.
/// </summary>
public interface ICommand {
    CommandResultEnum OnCommand(int playerSlot);
    void SetOption(BaseMenuOption option);
    string GetName();
    string GetDescription(int playerSlot);
    string GetDescriptionTitle(int playerSlot);
    Sprite GetIcon();
    Material GetMaterial();

    /// <summary>
    /// Used to determine if a command is available in a given menu instance.
    /// Does not affect cancel commands, mostly used for OK and other transactional
    /// commands.
    /// </summary>
    bool IsSelectable(int playerSlot);

    /// <summary>
    /// Rebuilds state shown by the command.
    /// </summary>
    void Refresh();

    /// <summary>
    /// Allows querying horizontal input.
    /// </summary>
    bool ProcessHorizontalMovement(int playerSlot, int horizontal);
    /// <summary>
    /// Allows querying vertical input.
    /// </summary>
    bool ProcessVerticalMovement(int playerSlot, int vertical);
}
