/*
 * A cooldown icon for a module slot, with a border sprite and slot-specific icon choices added.
 * SetModuleSlot stores the slot and refreshes the border and icon. A border shows when the icon is
 * selected or the slot asks for one, taken from the large or normal table by slot type; large
 * means a scale above 1. The icon comes from the module manager, falling back to a sold-out icon
 * for shop and unlock slots. Codex slots that are unlocked but unseen get the disabled material.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils.Components;
using Utils.General;

public class ModuleIcon : CooldownIcon
{
    public Image borderImage;
    [ArrayElementTitle("slotType")]
    public BorderSprite[] normalBorders;
    [ArrayElementTitle("slotType")]
    public BorderSprite[] largeBorders;
    private ModuleManager _moduleManager;
    private ModuleSlot _slot;
    private bool _selected;

    protected override void Initialize()
    {
        base.Initialize();
        _moduleManager = Managers.Module;
    }

    public void SetModuleSlot(ModuleSlot slot)
    {
        _slot = slot;
        RefreshBorder();
        Refresh();
    }

    public void RefreshBorder()
    {
        borderImage.sprite = _selected || _slot.ShowBorder() ? GetBorderSprite() : null;
        // The image is disabled whenever no border sprite was found, so an empty sprite is never
        // drawn.
        borderImage.enabled = borderImage.sprite != null;
    }

    private Sprite GetBorderSprite()
    {
        Sprite ret = null;
        BorderSprite[] borders = IsLarge() ? largeBorders : normalBorders;
        // Takes the first entry for the slot type that has a sprite; later duplicates are ignored.
        for (int n = 0; n < borders.Length && ret == null; n++)
        {
            if (borders[n].slotType == _slot.type)
            {
                ret = borders[n].sprite;
            }
        }
        return ret;
    }

    public void Clear()
    {
        // With the slot cleared, GetIconSprite returns null during the following Refresh.
        _slot = null;
        borderImage.enabled = false;
        Refresh();
    }

    protected override IconShapeEnum GetIconShape()
    {
        return _slot.GetModule().IsPassive() ? IconShapeEnum.Square : IconShapeEnum.Round;
    }

    public override void Refresh()
    {
        base.Refresh();
        if (_slot != null && _slot.location == ModuleLocationEnum.Codex)
        {
            UnlockStateEnum unlockState = _slot.GetUnlockState();
            // Any other unlock state resets the material to null, so a reused icon drops the
            // disabled look.
            iconImage.material = unlockState == UnlockStateEnum.Unlocked_Unseen
                ? _canvasManager.disabledIconMaterial
                : null;
        }
    }

    protected override Sprite GetIconSprite()
    {
        Sprite sprite = null;
        if (_slot != null)
        {
            sprite = _moduleManager.GetModuleIcon(_slot, IsLarge());
        }
        // The fallback applies only to shop and unlock slots; other locations keep the missing
        // sprite.
        if (sprite.IsNull() && _slot != null)
        {
            switch (_slot.location)
            {
                case ModuleLocationEnum.Shop:
                case ModuleLocationEnum.Unlocks:
                    sprite = _moduleManager.GetSoldOutIcon(IsLarge());
                    break;
            }
        }
        return sprite;
    }

    public void SetSelected(bool selected)
    {
        _selected = selected;
        RefreshBorder();
    }

    private bool IsLarge()
    {
        return _scale > 1;
    }

    public void SetColor(Color color)
    {
        iconImage.color = color;
        cooldownNumber.color = color;
    }

    [System.Serializable]
    public class BorderSprite
    {
        public ModuleSlotType slotType;
        public Sprite sprite;
    }
}
