/*
 * A read-only codex entry for one hazard. The enabled flag given at construction selects the large
 * icon variant. It also decides whether the name and description come from the hazard tables or
 * are the placeholder and unknown texts. Confirming does nothing and returns None.
 */
using UnityEngine;

class HazardCodexCommand : BaseCommand
{
    private HazardEnum _hazard;
    private Sprite _icon;
    private bool _enabled;

    public HazardCodexCommand(HazardEnum hazard, bool enabled) : base(null)
    {
        _hazard = hazard;
        _icon = Managers.Hazard.GetHazardLargeIcon(_hazard, enabled);
        _enabled = enabled;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        return CommandResultEnum.None;
    }

    public override string GetName()
    {
        if (!_enabled)
        {
            return "[disable]???[/disable]";
        }

        return HazardStrings.HazardNames[_hazard];
    }

    public override string GetDescription(int playerSlot)
    {
        if (!_enabled)
        {
            return HazardStrings.UnknownHazardDescription;
        }

        return HazardStrings.HazardDescriptions[_hazard];
    }

    public override Sprite GetIcon()
    {
        return _icon;
    }
}
