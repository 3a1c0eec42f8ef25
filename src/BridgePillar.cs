/*
 * A bridge building that reports its own destruction to its section and snaps its child cables. It
 * also marks the section burned when the damage source is a burning debuff.
 */
using UnityEngine;

public class BridgePillar : Building
{
    private BridgeSection _bridgeSection;
    private BridgeCable[] _cables;
    
    #region Initialization

    protected override void Initialize()
    {
        base.Initialize();
        _cables = GetComponentsInChildren<BridgeCable>();
    }

    #endregion

    public void SetBridgeSection(BridgeSection bridgeSection)
    {
        _bridgeSection = bridgeSection;
    }

    public override void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true)
    {
        base.OnIncomingDamage(result, source, react, popNumbers);
        if (result.effect == DamageEffectEnum.Destroyed)
        {
            // The section recalculates stability for its slabs and cables before this pillar's own
            // cables are snapped outright.
            _bridgeSection.PillarDestroyed(this);
            for (int i = 0; i < _cables.Length; i++)
            {
                _cables[i].Snap();
            }
        }
        // Check status type.
        if (source is BurningDebuff)
        {
            _bridgeSection.SetBurned(true);
        }
    }
}
