public enum SymbolTextInputDisplayMode {
    PlayerChoice,
    Actions,
    Inputs,
    NoInputs
}
