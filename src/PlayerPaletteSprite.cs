/*
 * Applies a player's palette material to an actor, a sprite renderer or a UI image. The palettes
 * and the number the player may use come from the player info and unlocks managers. Pilot palettes
 * are chosen by player slot; others use the player state's palette index wrapped to the available
 * count. Changing the palette writes the index back into the given PlayerState.
 * SolvePaletteConflicts moves to the lowest index no other player uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class PlayerPaletteSprite : SafeBehaviour
{
    public bool showUltimateAura;

    private PlayerState _state;
    private BaseActor _actor;
    private PlayerInfoManager _playerInfoManager;
    private UnlocksManager _unlocksManager;
    private Material[] _palettes;
    private Material _defaultMaterial;
    private Material _material;
    private Image _image;
    private bool _usePilotPalettes;
    private int _availablePalettes;

    protected override void Initialize()
    {
        base.Initialize();
        _playerInfoManager = Managers.PlayerInfo;
        _unlocksManager = Managers.Unlocks;
        _actor = GetComponent<BaseActor>(false);
        _image = GetComponent<Image>(false);
        _playerInfoManager = Managers.PlayerInfo;
        _defaultMaterial = GetPaletteFromComponents();
    }

    public void SetPalettes(PlayerState playerState)
    {
        SetPalettes(playerState, playerState.isPilot);
    }

    public void SetPalettes(PlayerState playerState, bool usePilotPalettes)
    {
        EnsureInitialized();
        // Both the palette array and the available count are fetched again on every call.
        SetPalettes(playerState, usePilotPalettes, _playerInfoManager.GetPalettes(playerState, usePilotPalettes), _unlocksManager.GetAvailablePaletteCount(playerState, usePilotPalettes));
    }

    public void SetPalettes(PlayerState playerState, bool usePilotPalettes, Material[] palettes, int availablePalettes)
    {
        _state = playerState;
        _usePilotPalettes = usePilotPalettes;
        _palettes = palettes;
        _availablePalettes = availablePalettes;
        // With no palettes, the state is stored but the current material is left as is.
        if (_palettes != null)
        {
            UpdatePalette();
        }
    }

    public void CyclePalette(int offset)
    {
        SetPalette(_state.paletteIndex + offset);
    }

    public void SetPalette(int index)
    {
        // The wrapped index is written into the player state itself, so anything else reading that
        // state sees the change.
        _state.paletteIndex = index.Loop(_availablePalettes);
        UpdatePalette();
    }

    public void UpdatePalette()
    {
        Material palette;
        if (_usePilotPalettes)
        {
            // Pilot palettes ignore paletteIndex and depend only on the player slot.
            palette = _palettes.GetPlayerSlotPalette(_state.playerSlot);
        }
        else
        {
            palette = _palettes[_state.paletteIndex.Loop(_availablePalettes)];
        }
        SetPalette(palette);
    }

    public Material GetPaletteFromComponents()
    {
        Material palette = null;
        if (_renderer != null)
        {
            palette = _renderer.material;
        }
        else if (_image != null)
        {
            palette = _image.material;
        }
        return palette;
    }

    public void SetPalette(Material palette)
    {
        if (palette == null)
        {
            // A null palette falls back to the material the component had at initialization.
            palette = _defaultMaterial;
        }
        if (showUltimateAura)
        {
            // With the aura shown, a per-instance copy is used so SetOutline changes do not affect
            // the shared palette material.
            palette = new Material(palette);
        }
        _material = palette;
        // Actors receive the material through SetMaterial, and forms also pass it to their
        // projectiles. The renderer and image are set directly only when there is no actor.
        if (_actor != null)
        {
            _actor.SetMaterial(_material);
            Form form = _actor as Form;
            if (form != null)
            {
                form.SetProjectileMaterial(_material);
            }
        }
        else
        {
            if (_renderer != null)
            {
                _renderer.material = _material;
            }
            if (_image != null)
            {
                _image.material = _material;
            }
        }
    }

    public void SetSprite(Sprite sprite)
    {
        EnsureInitialized();
        if (_renderer != null)
        {
            _renderer.sprite = sprite;
        }
        if (_image != null)
        {
            _image.sprite = sprite;
            _image.SetNativeSize();
        }
    }

    public void SolvePaletteConflicts(CalsatiaType calsatia)
    {
        var usedPalettes = Managers.Players.GetUsedPalettes(calsatia, _state.playerSlot);
        if (usedPalettes.Contains(_state.paletteIndex))
        {
            bool foundAvailablePalette = false;
            // Picks the lowest index within the available count that no other player uses. If
            // every index is taken, the palette stays as it is.
            for (int i = 0; i < _availablePalettes && !foundAvailablePalette; i++)
            {
                if (!usedPalettes.Contains(i))
                {
                    SetPalette(i);
                    foundAvailablePalette = true;
                }
            }
        }
    }

    public void SetOutline(Color color, int width)
    {
        // Outlines are applied only when the aura is shown, because only then is _material a
        // private copy.
        if (showUltimateAura)
        {
            _material.SetOutline(color, width);
        }
    }

    public void SetAlpha(float alpha)
    {
        if (_actor != null)
        {
            // Alpha goes to the actor's sprite renderer and, separately, to the image's canvas
            // renderer, so both can be affected.
            _actor.GetSpriteRenderer().SetAlpha(alpha);
        }
        if (_image != null)
        {
            _image.canvasRenderer.SetAlpha(alpha);
        }
    }

    public void SetVisible(bool visible)
    {
        if (_actor != null)
        {
            _actor.GetSpriteRenderer().enabled = visible;
        }
        if (_image != null)
        {
            _image.enabled = visible;
        }
    }
}
