using UnityEngine;

/// <summary>
/// Interface that commands can use to have a confirmation dialog before they are executed.
/// </summary>
public interface IConfirmationNeededCommand : ICommand {
    /// <summary>
    /// The OnConfirmation result replaces OnCommand's result once the dialog is accepted.
    /// </summary>
    string GetConfirmationMessage(int playerSlot);
    CommandResultEnum OnConfirmation(int playerSlot);
    bool SelectYesByDefault();
}
