/*
 * Serializable pair of module lists, one for active modules and one for passive modules.
 */
using System;

[Serializable]
public class ModulesLoadout
{
    [UnityEngine.Tooltip("Active modules.")]
    public ModuleEnum[] activeModules;

    [UnityEngine.Tooltip("Passive modules.")]
    public ModuleEnum[] passiveModules;
}
