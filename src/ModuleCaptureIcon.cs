/*
 * Shows one module icon on the Debug UI layer. Initialize activates that canvas and reparents this
 * object onto it, and SetModule fills a placeholder storage slot so the module manager can return
 * the icon for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleCaptureIcon : SafeBehaviour
{
    public Image moduleImage;

    ModuleSlot _fakeModuleSlot = new ModuleSlot(ModuleLocationEnum.Storage, ModuleSlotType.None, FormType.None);

    protected override void Initialize()
    {
        base.Initialize();

        LayerCanvas modulesCanvas = Managers.Canvas.GetCanvas(UILayerEnum.Debug);
        modulesCanvas.SetGameObjectActive(true);
        transform.SetParent(modulesCanvas.transform, false);
    }

    void Start()
    {
        // With no player states nothing is set, and the image keeps whatever sprite it already
        // had.
        if (Managers.GameState.PlayerStates.Count > 0)
        {
            // Reads the first player's first calsatia, preferring the active module in slot 1 and
            // falling back to passive slot 0 when that is empty.
            ModulesState calsatiaModulesState = Managers.GameState.PlayerStates[0].calsatiaModules[0];
            ModuleEnum module = calsatiaModulesState.activeModules[1].GetModule();

            if (module == ModuleEnum.None)
            {
                module = calsatiaModulesState.passiveModules[0].GetModule();
            }

            SetModule(module);
        }
    }

    public void SetModule(ModuleEnum module)
    {
        _fakeModuleSlot.SetModule(module, 0);
        moduleImage.sprite = Managers.Module.GetModuleIcon(_fakeModuleSlot, true);
    }
}
