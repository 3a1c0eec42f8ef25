/*
 * A read-only codex entry for one enemy variant, built from its codex entry and its saved
 * statistics. The entry counts as unlocked only when the enemy has been killed at least once.
 * Until then the name is a disabled placeholder and the description is the unknown text.
 * Confirming does nothing and returns None, and the icon is always the entry's idle sprite.
 */
using UnityEngine;

class EnemyCodexCommand : BaseCommand
{
    private EnemyCodexEntry _entry;
    private SaveGameEnemyStats _stats;
    private bool _unlocked;

    public EnemyCodexCommand(EnemyCodexEntry entry, SaveGameEnemyStats stats) : base(null)
    {
        _entry = entry;
        _stats = stats;

        _unlocked = _stats.killed > 0;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        return CommandResultEnum.None;
    }


    public override string GetName()
    {
        string name;
        if (_unlocked)
        {
            name = EnemyStrings.GetFullName(_entry.enemy, _entry.elite);
        }
        else
        {
            name = "[disable]???[/disable]";
        }

        return name;
    }

    public override string GetDescription(int playerSlot)
    {
        string description;
        if (_unlocked)
        {
            description = string.Format(MenuStrings.EnemyCodexEntryDescription, _stats.killed, _stats.calsatiasKilledBy, _stats.pilotsKilledBy);
        }
        else
        {
            description = MenuStrings.EnemyCodexEntryDescription_Unknown;
        }

        return description;
    }

    public override Sprite GetIcon()
    {
        return _entry.idleSprite;
    }
}
