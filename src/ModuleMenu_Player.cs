/*
 * Shows one player's installed modules for every form. The grid areas come in pairs, with area
 * 2·form for active modules and 2·form+1 for passive ones. Initialize(playerSlot) sets the slot
 * and then runs scale and anchors, module options, positioning and form sprites, in that order. A
 * left-pointing redirect follows each active area. Each form sprite shows the idle sprite with the
 * player's palettes, and is mirrored for odd player slots.
 */
using UnityEngine;

public class ModuleMenu_Player : ModuleMenu_Base
{
    protected override void Initialize()
    {
        base.Initialize();
        _moduleManager = Managers.Module;
    }

    public void Initialize(int playerSlot)
    {
        EnsureInitialized();
        // The slot must be set before modules and sprites are read, since both use it.
        _playerSlot = playerSlot;
        InitializeScaleAndAnchors();
        InitializeModules();
        PositionOptions();
        InitializeFormSprites();
    }

    private void InitializeModules()
    {
        for (int formIndex = 0; formIndex < GameConstants.MaxForms; ++formIndex)
        {
            ModulesState modules = _moduleManager.GetPlayerModules(_playerSlot, formIndex, true);

            for (int moduleIndex = 0; moduleIndex < modules.activeModules.Length; ++moduleIndex)
            {
                SetModuleSlot(modules.activeModules[moduleIndex], GetAreaDefinition(formIndex, false), moduleIndex, _playerSlot, formIndex);
            }

            Vector2i redirectCoords = GetAreaDefinition(formIndex, false).GetLastPosition();
            // The redirect goes one ordinal past the active area's last cell. For example, if the
            // last cell maps to ordinal 9, the redirect is created at 10.
            int redirectIndex = CoordsToOrdinal(redirectCoords, true) + 1;
            CreateOptionInOverallPosition<RedirectMenuOption>(_canvasManager.redirectOptionPrefab, redirectIndex).SetDirection(Vector2i.left);

            for (int moduleIndex = 0; moduleIndex < modules.passiveModules.Length; ++moduleIndex)
            {
                SetModuleSlot(modules.passiveModules[moduleIndex], GetAreaDefinition(formIndex, true), moduleIndex, _playerSlot, formIndex);
            }
        }
    }

    private void InitializeFormSprites()
    {
        PlayerState player = Managers.GameState.GetPlayerState(_playerSlot);
        CalsatiaInfo info = Managers.PlayerInfo.GetCalsatiaInfo(player.calsatiaType);

        PlayerUIScaleEnum scale = Managers.UI.GetPlayerUIScale();
        for (int formIndex = 0; formIndex < playerFormSprites.Length; ++formIndex)
        {
            playerFormSprites[formIndex].SetGameObjectActive(true);

            CalsatiaFormInfo formInfo = info.formsInfo[formIndex];
            RectTransform rect = playerFormSprites[formIndex].GetComponent<RectTransform>();
            Vector2 offset = formInfo.GetIdleSpriteOffset(scale);

            // Odd slots (1, 3, …) mirror the sprite's scale, anchors and offset.
            if (_playerSlot % 2 == 1)
            {
                rect.localScale = rect.localScale.FlipIfNeeded(true);
                rect.FlipAnchors(false);
                offset = offset.Flip();
            }

            playerFormSprites[formIndex].SetSprite(formInfo.idleSprite);
            playerFormSprites[formIndex].SetPalettes(player);

            // Adding the same offset to both min and max moves the rect without resizing it.
            rect.offsetMin += offset;
            rect.offsetMax += offset;
        }
    }

    public Vector2i GetModulePosition(int formIndex, bool isPassive, int moduleIndex)
    {
        MenuArea area = GetAreaDefinition(formIndex, isPassive);
        return area.LocalOrdinalToGlobalCoods(moduleIndex);
    }

    private MenuArea GetAreaDefinition(int form, bool passive)
    {
        // Example: form 1, passive gives index 3, and form 0, active gives index 0.
        return definition.areas[form * 2 + (passive ? 1 : 0)];
    }

    private void SetModuleSlot(ModuleSlot moduleSlot, MenuArea area, int position, int playerSlot, int form)
    {
        // position is a row-major index inside the area, and the option's command ties the slot to
        // this player and form.
        CreateOptionInAreaPosition<ModuleOption>(moduleOptionPrefab, area, position).Initialize(new CalsatiaModuleSlotCommand(moduleSlot, playerSlot, form), 1f);
    }

    public ModuleOption moduleOptionPrefab;

    public PlayerPaletteSprite[] playerFormSprites;

    private ModuleManager _moduleManager;
}
