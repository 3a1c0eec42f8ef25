/*
 * Builds the shop from two areas: definition area 0 is buy and area 1 is sell. The buy area gets a
 * repair option at slot 0 and at most one extra option at slot 1, where reviving a dead player
 * takes priority over buying credit. Module buy options fill the remaining buy slots. The sell
 * area gets a single sell option, and titled borders are added for both areas last.
 */
using UnityEngine;

public class ModuleMenu_Shop : ModuleMenu_Base
{
    public ModuleOption moduleOptionPrefab;
    public BaseMenuOption optionPrefab;
    public Sprite sellIcon;
    public Sprite repairCommandIcon;
    public Sprite reviveCommandIcon;
    public Sprite buyCreditCommandIcon;

    private GameFlowManager _gameFlowManager;
    private ModuleManager _moduleManager;

    private MenuArea _buyAreaDefinition;
    private MenuArea _sellAreaDefinition;

    protected override void Initialize()
    {
        base.Initialize();

        _gameFlowManager = Managers.GameFlow;
        _moduleManager = Managers.Module;

        _buyAreaDefinition = definition.areas[0];
        _sellAreaDefinition = definition.areas[1];

        // Worked example with ShopBuyModuleSlots = N: with no extra option, modules occupy slots
        // 1..N. With revive or credit at slot 1, N-1 modules occupy slots 2..N. The buy area
        // therefore uses N+1 slots either way.
        var numOptions = GameConstants.ShopBuyModuleSlots;
        var offset = 1;

        this.CreateOptionInAreaPosition<BaseMenuOption>(optionPrefab, _buyAreaDefinition, 0).Initialize(new RepairCommand(repairCommandIcon, _gameFlowManager.GetRepairCost()));

        if (_gameState.AreThereDeadPlayers())
        {
            AddRevivePlayerOption(1);
            numOptions--;
            offset++;
        }
        else if (_gameState.CanBuyCredit())
        {
            AddBuyCreditOption(1);
            numOptions--;
            offset++;
        }

        for (var i = 0; i < numOptions; i++)
            this.CreateOptionInAreaPosition<ModuleOption>(moduleOptionPrefab, _buyAreaDefinition, i + offset).Initialize(new ModuleBuyCommand(this, i));

        this.CreateOptionInAreaPosition<BaseMenuOption>(optionPrefab, _sellAreaDefinition, 0).Initialize(new ModuleSellCommand(this, sellIcon));

        AddAreaBorder(_buyAreaDefinition, ModuleStrings.Buy);
        AddAreaBorder(_sellAreaDefinition, ModuleStrings.Sell);
    }
    private void AddRevivePlayerOption(int position)
    {
        this.CreateOptionInAreaPosition<BaseMenuOption>(optionPrefab, _buyAreaDefinition, position).Initialize(
            new RevivePlayerCommand(this, _gameFlowManager.GetReviveCost(), reviveCommandIcon, _moduleManager.GetSoldOutIcon(false)));
    }
    private void AddBuyCreditOption(int position)
    {
        this.CreateOptionInAreaPosition<BaseMenuOption>(optionPrefab, _buyAreaDefinition, position).Initialize(
            new BuyCreditCommand(this, _gameFlowManager.GetCreditCost(), buyCreditCommandIcon, _moduleManager.GetSoldOutIcon(false)));
    }
}
