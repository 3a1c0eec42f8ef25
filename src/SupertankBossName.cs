/*
 * Builds the boss name from the turret children: the Supertank code, one letter per configured
 * turret type present, a size from the difficulty bounder's width, a count per configured type,
 * and the nickname whose size is closest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SupertankBossName : BaseBossName
{
    public EntityCode[] entityCodes;
    public SizeNickname[] sizeNicknames;
    private DifficultyTileBounder _diffBounder;
    
    protected override void Initialize()
    {
        base.Initialize();
        _diffBounder = this.GetComponent<DifficultyTileBounder>();
    }

    protected override string GetBossName()
    {
        EnemySubEntity[] turrets = GetComponentsInChildren<EnemySubEntity>();
        // Every configured type is seeded with a zero count so it still gets a digit in the
        // numbers part.
        Counter<EntityEnum> entityCount = new Counter<EntityEnum>();
        for (int i = 0; i < entityCodes.Length; i++)
        {
            entityCount.AddCount(entityCodes[i].entity, 0);
        }
        for (int i = 0; i < turrets.Length; i++)
        {
            entityCount.AddCount(turrets[i].entityEnum, 1);
        }
        // With entityCodes [A-turret "A", B-turret "B"], two B turrets, one A turret and width 7,
        // the middle reads "-4" followed by "21" (B before A, reverse configuration order).
        return string.Format("{0}{1}-{2}{3} '{4}'", EnemyStrings.GetCode(EntityEnum.Supertank), 
            GetTurretLetters(entityCount), GetSize(), GetTurretNumbers(entityCount), GetNickname());
    }

    private int GetSize()
    {
        // A width of 7 gives a size of 4.
        return (int) _diffBounder.width - 3;
    }

    /// <summary>
    /// Strict less-than keeps the earlier entry on ties: entries sized 3 and 5 with size 4 pick the
    /// size-3 nickname. An empty array gives an empty string.
    /// </summary>
    private string GetNickname()
    {
        string nickname = string.Empty;
        int size = GetSize();
        int minDiff = int.MaxValue;
        for (int i = 0; i < sizeNicknames.Length; i++)
        {
            int diff = Mathf.Abs(sizeNicknames[i].size - size);
            if (diff < minDiff)
            {
                minDiff = diff;
                nickname = sizeNicknames[i].nickname;
            }
        }
        return nickname;
    }

    private string GetTurretLetters(Counter<EntityEnum> entityCount)
    {
        string turretLetters = string.Empty;
        entityCount.SortByCount();
        List<EntityEnum> entityTypes = entityCount.GetTypes();
        // Walks the count-sorted types from last to first; types without a configured code or with
        // a zero count add nothing.
        for (int i = entityTypes.Count -1; i >= 0; i--)
        {
            string turretLetter = GetCodeLetter(entityTypes[i]);
            int count = entityCount.GetCount(entityTypes[i]);
            if (turretLetter != null && count > 0)
            {
                turretLetters += turretLetter;
            }
        }
        return turretLetters;
    }

    private string GetTurretNumbers(Counter<EntityEnum> entityCount)
    {
        string turretNumbers = string.Empty;
        // One decimal count per type in reverse configuration order, so a count of 10 contributes
        // two digits.
        for (int i = entityCodes.Length - 1; i >= 0; i--)
        {
            turretNumbers += entityCount.GetCount(entityCodes[i].entity);
        }
        return turretNumbers;
    }

    private string GetCodeLetter(EntityEnum turretType)
    {
        string codeLetter = null;
        // Stops at the first matching entry and returns null for an unconfigured type.
        for (int i = 0 ; i < entityCodes.Length && codeLetter == null; i++)
        {
            if (entityCodes[i].entity.Equals(turretType))
            {
                codeLetter = entityCodes[i].code;
            }
        }
        return codeLetter;
    }

    [Serializable]
    public class EntityCode
    {
        public EntityEnum entity;
        public string code;
    }

    [Serializable]
    public class SizeNickname
    {
        public int size;
        public string nickname;
    }
}
