/*
 * A debug tool that places each newly created player at a preset position for its slot. The
 * position is shifted horizontally by an amount that depends on the player's showcased module and
 * on whether the player started in its humanoid form. OnPlayerCreated takes the module from the
 * second active module of the player's first calsatia module entry. RepositionAll applies a given
 * module to every current player. After each move, the entity's history is cleared.
 */
using UnityEngine;

public class DebugCalsatiaPositioner : SafeBehaviour
{
    /// <summary>
    /// Used on its own for non-humanoids with BeamSword, RocketHammer or Lightning and for every
    /// form with any other unlisted module. It is added to CalsatiaDistance for humanoids with
    /// MindControlField or GatlingGun.
    /// </summary>
    public float offsetIfModuleProjectile = -5;

    private const float CalsatiaDistance = 100;

    /// <summary>
    /// Indexed by playerSlot, so it needs an entry for every slot in use.
    /// </summary>
    public Vector2[] positions;

    protected override void Initialize()
    {
        base.Initialize();

        Managers.Event.onPlayerCreated += OnPlayerCreated;
	}

    private void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
    {
        // Assumes the player has at least one calsatia module entry with at least two active
        // modules.
        var module = player.GetState().calsatiaModules[0].activeModules[1].GetModule();
        PositionPlayer(player, module);
    }

    public void RepositionAll(ModuleEnum module)
    {
        foreach (BasePlayer player in Managers.Players.GetPlayers())
        {
            PositionPlayer(player, module);
        }
    }

    private void PositionPlayer(BasePlayer player, ModuleEnum module)
    {
        var slot = player.GetState().playerSlot;
        var desiredPosition = positions[slot];

        // A startingForm of 0 is treated as the humanoid form.
        Vector2 calsatiaOffset = GetModuleShowcaseOffset(module, player.GetState().startingForm == 0);
        player.SetPosition(desiredPosition + calsatiaOffset);
        ((ActionPlayer)player).GetEntity().GetHistory().Clear();
    }

    private Vector2 GetModuleShowcaseOffset(ModuleEnum module, bool humanoid)
    {
        float offsetX;
        // For example, with the default offset, BeamSword gives 0 for humanoids and -5 for other
        // forms.
        switch (module)
        {
            case ModuleEnum.BeamSword:
            case ModuleEnum.RocketHammer:
            case ModuleEnum.Lightning:
                offsetX = humanoid ? 0 : offsetIfModuleProjectile;
                break;

            case ModuleEnum.MindControlField:
            case ModuleEnum.GatlingGun:
                // Humanoids go 95 to the right and other forms 100 to the left with the defaults
                // (CalsatiaDistance 100, offset -5).
                offsetX = humanoid ? CalsatiaDistance + offsetIfModuleProjectile : -CalsatiaDistance;
                break;

            // With the default settings, any other module shifts every form 5 to the left.
            default:
                offsetX = offsetIfModuleProjectile;
                break;
        }

        return new Vector2(offsetX, 0);
    }
}
