/// <summary>
/// A menu command that works on a module slot.
/// </summary>
public interface IModuleCommand : ICommand {
    ModuleSlot GetModuleSlot();
}
