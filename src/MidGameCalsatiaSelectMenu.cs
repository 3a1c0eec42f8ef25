/*
 * Mid-game portrait selection of a calsatia, driven by a given player's input. SetPlayer must be
 * called before Start. Start adds one pooled option per calsatia info and selects the one matching
 * the player's last calsatia type. Vertical input cycles the selected portrait's palette and
 * refreshes the other portraits. Exit returns None, so backing out does nothing.
 */
using System.Collections.Generic;

public class MidGameCalsatiaSelectMenu : SinglePlayerMenu
{
    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        optionPrefab.EnsurePreloaded(pool);
    }

    protected override void Initialize()
    {
        base.Initialize();
        _pool.EnsurePreloaded(optionPrefab);
    }

    public void SetPlayer(MidGameCalsatiaSelectPlayer player)
    {
        _player = player;
    }

    /// <summary>
    /// Hides the base AddOption so _portraits stays in the same order as the options, letting
    /// selection positions index it directly.
    /// </summary>
    private void AddOption(MidGameCalsatiaSelectOption option)
    {
        _portraits.Add(option);
        base.AddOption(option);
    }

    protected override void Start()
    {
        ICollection<CalsatiaInfo> calsatiasInfo = Managers.PlayerInfo.GetCalsatiasInfo();
        MidGameCalsatiaSelectOption option;

        int index = 0;
        int currentIndex = 0;
        foreach (CalsatiaInfo calsatiaInfo in calsatiasInfo)
        {
            option = _pool.PopFromPool<MidGameCalsatiaSelectOption>(optionPrefab, transform);
            option.Initialize(_player, calsatiaInfo);
            AddOption(option);
            // If no calsatia matches the last type, currentIndex stays 0 and the first portrait is
            // selected.
            if (calsatiaInfo.type == _player.GetState().lastCalsatiaType)
            {
                currentIndex = index;
            }
            ++index;
        }

        base.Start();
        // Selection happens after base.Start, once all options are registered.
        SelectItem(currentIndex);
    }

    protected override int ProcessVerticalMovement(int vertical)
    {
        if (vertical != 0)
        {
            int selectedOption = GetSelectedItemPosition();
            // The selected portrait cycles first, and every other portrait then calls
            // UpdatePalette after that change.
            _portraits[selectedOption].CyclePalette(vertical);
            for (int i = 0; i < _portraits.Count; ++i)
            {
                if (i != GetSelectedItemPosition())
                {
                    _portraits[i].UpdatePalette();
                }
            }
            Managers.Haptics.OnMenuMove(_playerSlot);
        }
        // Vertical input still goes to the base after the palette change.
        return base.ProcessVerticalMovement(vertical);
    }

    public override BaseInput GetInput()
    {
        return _player.GetInput();
    }

    public override bool CanMove()
    {
        return true;
    }

    public override CommandResultEnum Exit(int playerSlot)
    {
        return CommandResultEnum.None;
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.MidGameCalsatiaSelect;
    }

    private List<MidGameCalsatiaSelectOption> _portraits = new List<MidGameCalsatiaSelectOption>();

    public MidGameCalsatiaSelectOption optionPrefab;

    private MidGameCalsatiaSelectPlayer _player;
}
