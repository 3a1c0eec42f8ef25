/*
 * Builds a Battleship boss name from the entity code, the bounder width, the number of
 * EnemySubEntity children and the nickname whose size is closest to that width. For example, width
 * 3 with 4 sub-entities gives "<code>-34 '<nickname>'".
 */
using UnityEngine;

/// <summary> Concrete class for Battleship Boss names. </summary>
public class BattleshipBossName : BaseBossName
{
    [System.Serializable]
    public class SizeNickname
    {
        public int size;
        public string nickname;
    }

    public SizeNickname[] sizeNicknames;

    private DifficultyTileBounder _diffBounder;

    protected override void Initialize()
    {
        base.Initialize();
        _diffBounder = GetComponent<DifficultyTileBounder>();
    }

    protected override string GetBossName()
    {
        EnemySubEntity[] subs = GetComponentsInChildren<EnemySubEntity>();
        return string.Format("{0}-{1}{2} '{3}'", EnemyStrings.GetCode(EntityEnum.Battleship), GetSize(), subs.Length, GetNickname());
    }

    private int GetSize()
    {
        // The bounder width is truncated to an int, so 3.9 counts as size 3.
        return (int)_diffBounder.width;
    }

    private string GetNickname()
    {
        string result = string.Empty;

        int size = GetSize();
        int minDiff = int.MaxValue;
        // The strict comparison keeps the earlier entry on a tie. For example, with entries of
        // size 2 and 6 and width 4, both differ by 2 and size 2 wins. An empty array gives an
        // empty nickname.
        for (int i = 0; i < sizeNicknames.Length; i++)
        {
            int diff = Mathf.Abs(sizeNicknames[i].size - size);
            if (diff < minDiff)
            {
                minDiff = diff;
                result = sizeNicknames[i].nickname;
            }
        }

        return result;
    }
}
