/// <summary>
/// Results a menu command returns. The result decides whether the menu stays open.
/// </summary>
public enum CommandResultEnum {
    None,       //Default result. Not expected to be returned by Commands
    Ok,         //Will perform an OK_ACTION and go back to the menu
    Cancel,     //Will perform a CANCEL_ACTION and go back to the menu
    Fail,       //Performs a FAIL_ACTION and leaves the menu open
    Next,       //Performs an OK_ACTION but leaves the menu open
    Transaction, //Transaction state, there's more commands to come
    Pick,       //Sent by PickOption when picking things because it can be important to know
    Put         //When things are put on Options that did not have anything, unknown when removed.
}
