using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects the passive modules fitted to a Calsatia's slots and chains them to adjust numeric
/// values.
/// </summary>
public class MapPlayerModuleHandler : SafeBehaviour {
    private List<PassiveModule> _modules = new List<PassiveModule>();

    private PoolManager _pool;
    private ModuleManager _moduleManager;

    protected override void Initialize() {
        base.Initialize();

        _pool = Managers.Pool;
        _moduleManager = Managers.Module;

        var state = GetComponent<MapPlayer>().GetState();
        state.EnsureInitialized();

        // Pilots carry no Calsatia modules, so they keep an empty list and every value passes
        // through unchanged.
        if (!state.isPilot) {
            for (var i = 0; i < state.calsatiaModules.Length; i++) {
                ModuleSlot[] passiveSlots = state.calsatiaModules[i].passiveModules;
                for (var j = 0; j < passiveSlots.Length; j++) {
                    CreateAndAddPassiveModule(passiveSlots[j]);
                }
            }
        }
    }

    private void CreateAndAddPassiveModule(ModuleSlot moduleSlot) {
        if (!moduleSlot.GetModule().IsEmpty()) {
            var module = _moduleManager.GetPassiveModulePrefab(moduleSlot.GetModule());
            // Only value-adjusting modules are instantiated; other passive module types are
            // ignored here.
            if (module is AdjustValueModule) {
                var passiveModule = _pool.PopFromPool(module, transform);
                _modules.Add(passiveModule);
            }
        }
    }

    public int AdjustValue(ModulableValueType valueType, int value) {
        // The float result is truncated, not rounded: 2.9 becomes 2.
        return (int)AdjustValue(valueType, (float)value);
    }

    public float AdjustValue(ModulableValueType valueType, float value) {
        // May be called before this component's own Initialize runs, for example from
        // MapPlayer.Spawn.
        EnsureInitialized();
        for (var i = 0; i < _modules.Count; i++) {
            // Modules apply in list order, each seeing the previous result, so additive and
            // multiplicative modules do not commute.
            value = _modules[i].AdjustValue(valueType, value);
        }
        return value;
    }
}
