/*
 * A debug option that cycles through debuff prefabs and applies the chosen one to every current
 * enemy. Index 0 holds a null entry, added before the given debuffs, which instead removes all
 * debuffs from every enemy. When a debuff is applied, enemies that already have one of the same
 * type are skipped. Each application copies the prefab with the player faction as the damage
 * source.
 */
using System.Collections.Generic;

public class DebugSetEnemyDebuffCommand : CycleCommand
{
    private List<BaseDebuff> _debuffs;
    private int _debuffIndex;

    public DebugSetEnemyDebuffCommand(List<BaseDebuff> debuffs)
    {
        _debuffs = new List<BaseDebuff>();
        // The null placeholder at index 0 makes the default _debuffIndex of 0 select "Remove all".
        _debuffs.Add(null);
        _debuffs.AddRange(debuffs);
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        _debuffIndex = _debuffIndex.Cycle(direction, _debuffs.Count);

        return CommandResultEnum.Ok;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        List<EnemyEntity> enemies = Managers.Enemy.GetEnemies();
        BaseDebuff debuffPrefab = _debuffs[_debuffIndex];
        if (debuffPrefab == null)
        {
            enemies.ForEach(x => x.RemoveAllDebuffs());
        }
        else
        {
            DebuffType debuffType = debuffPrefab.GetDebuffType();
            IDamageSource damageSource = DamageUtils.GetFactionSource(FactionEnum.Players);
            for (int i = 0; i < enemies.Count; i++)
            {
                // Because enemies already carrying this type are skipped, confirming twice does
                // not stack the debuff.
                if (enemies[i].GetDebuff(debuffType) == null)
                {
                    debuffPrefab.CopyAndApply(damageSource, enemies[i]);
                }
            }
        }

        return CommandResultEnum.Next;
    }

    public override string GetName()
    {
        return "Enemy Debuff:";
    }

    public override string GetDescription(int playerSlot)
    {
        return "Inflict a debuff on all enemies.";
    }

    public override string GetSelectedOption()
    {
        BaseDebuff debuff = _debuffs[_debuffIndex];
        return debuff != null ? debuff.name : "Remove all";
    }
}
