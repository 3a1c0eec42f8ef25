/*
 * Scrolling codex that lists every module in the fixed OrderedModules order, followed by a back
 * option. Options whose command can change form are kept in a dictionary. ChangeForm flips between
 * humanoid and beast and pushes the new form to every such command. UpdateDescription shows the
 * form-toggle prompt only while one of those options is selected, naming the current form.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleCodexMenu : ScrollingMenu
{
    protected override void Initialize()
    {
        base.Initialize();

        ModuleOption option;
        bool isPassive = false;
        foreach (ModuleEnum module in OrderedModules)
        {
            option = _pool.PopFromPool<ModuleOption>(moduleOptionPrefab);
            ModuleCodexCommand command = new ModuleCodexCommand(module, this);
            option.Initialize(command, 2f);
            // isPassive starts false. Only the first module whose IsPassive differs is added with
            // the extra true argument, and since isPassive then stays true, this branch runs at
            // most once in the shown order.
            if (isPassive != module.IsPassive())
            {
                isPassive = true;
                AddOption(option, true);
            }
            else
            {
                AddOption(option);
            }
            if (command.CanChangeForm())
            {
                // Keyed by option, so UpdateDescription can test the selected option directly.
                _multiFormCommands.Add(option, command);
            }
        }

        AddBackOption(textOptionPrefab, true);
    }

    public void ChangeForm()
    {
        // Toggles between the two forms. Commands added later start without this form until the
        // next toggle.
        _formType = _formType == FormType.Humanoid ? FormType.Beast : FormType.Humanoid;
        foreach (ModuleCodexCommand command in _multiFormCommands.Values)
        {
            command.SetForm(_formType);
        }
    }

    public override void UpdateDescription()
    {
        base.UpdateDescription();

        BaseMenuOption selectedItem = GetSelectedItem();
        // With no selection, or an option that cannot change form, the prompt is hidden.
        if (selectedItem != null && _multiFormCommands.ContainsKey(selectedItem))
        {
            promptText.enabled = true;
            promptText.text = string.Format(MenuStrings.FormTogglePrompt, LocalizationUtils.GetFormTypeName(_formType));
        }
        else
        {
            promptText.enabled = false;
        }
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.ModuleCodex;
    }

    public ModuleOption moduleOptionPrefab;

    public TextMenuOption textOptionPrefab;

    [Tooltip("The 'Press button to toggle forms' prompt, that only appears on modules that change depending on form.")]
    public Text promptText;

    private FormType _formType = FormType.Humanoid;

    private MyDictionary<BaseMenuOption, ModuleCodexCommand> _multiFormCommands = new MyDictionary<BaseMenuOption, ModuleCodexCommand>();

    /// <summary>
    /// Array order is display order. The active modules come first, then the passive ones.
    /// </summary>
    private static readonly ModuleEnum[] OrderedModules = new ModuleEnum[]
    {
        // Active
        ModuleEnum.Dash,
        ModuleEnum.Rewind,
        ModuleEnum.Teleport,
        ModuleEnum.ProjectileDetonation,
        ModuleEnum.ForceField,
        ModuleEnum.MindControlField,
        ModuleEnum.GatlingGun,
        ModuleEnum.BoomerangBlade,
        ModuleEnum.BeamSword,
        ModuleEnum.RocketHammer,
        ModuleEnum.Lightning,
        ModuleEnum.Flamethrower,
        ModuleEnum.FreezeGun,
        ModuleEnum.PetrifyingBeam,
        // Passive
        ModuleEnum.MultiJump,
        ModuleEnum.HighJump,
        ModuleEnum.Hover,
        ModuleEnum.WaterTurbines,
        ModuleEnum.SensorScramble,
        ModuleEnum.LongRangeSensors,
        ModuleEnum.Resonance,
        ModuleEnum.IncendiaryMelee,
        ModuleEnum.IncendiaryRanged,
        ModuleEnum.PoisonMelee,
        ModuleEnum.PoisonRanged,
        ModuleEnum.DoomMelee,
        ModuleEnum.DoomRanged,
        ModuleEnum.Spread,
        ModuleEnum.ReflectMelee,
        ModuleEnum.Homing,
        ModuleEnum.GunDrone,
        ModuleEnum.BeamDrone,
        ModuleEnum.FlameDrone,
        ModuleEnum.FreezeDrone,
        ModuleEnum.PoisonDrone,
    };
}
