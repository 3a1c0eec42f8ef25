/*
 * Freezes a target inside a shell of pooled ice chunks that shatters on the next hit. Apply sets
 * the Frozen state, puts mobile targets into the thrown state with no velocity, and spawns ice
 * chunks in proportion to the target's bounds area. While the target is frozen, damage to
 * non-players is scaled by 1.5, and any incoming damage report removes the debuff. Remove clears
 * Frozen, plays the shatter sound, removes every chunk and then calls the base Remove.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreezeDebuff : BaseDebuff
{
    public PoolObject iceChunkPrefab;
    public AudioClip shatterSound;

    /// <summary>
    /// Holds the chunks spawned by Apply so that Remove can take them down. The list is cleared
    /// afterwards so a pooled reuse starts empty.
    /// </summary>
    private List<PoolObject> _iceChunks = new List<PoolObject>();
    private AudioManager _audioManager;

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);

        iceChunkPrefab.EnsurePreloaded(pool, GameConstants.LargePreloadAmount);
    }

    protected override void Initialize()
    {
        base.Initialize();

        _audioManager = Managers.Audio;
    }

    public override void Apply(IDamageSource attacker, ITarget target)
    {
        base.Apply(attacker, target);

        target.SetState(PhysicalStateEnum.Frozen, true);

        if (target.IsMobile())
        {
            target.SetThrown(true, this, Vector2.zero);
        }

        var bounds = _target.GetBounds();
        // The count is the bounds area truncated to an integer. For example, a 2 by 1.5 box gets 3
        // chunks, and an area under 1 gets none.
        int nIceChunks = (int)(bounds.size.x * bounds.size.y);
        for (int i = 0; i < nIceChunks; i++)
        {
            PoolObject iceChunk = _pool.PopFromPool(iceChunkPrefab, transform);
            if (iceChunk != null)
            {
                iceChunk.SetPosition(bounds.RandomPosition());
                // Each chunk passes its own index to SetZ.
                iceChunk.SetZ(this, i);
                _iceChunks.Add(iceChunk);
            }
        }
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        _target.SetState(PhysicalStateEnum.Frozen, false);

        _audioManager.Play(shatterSound, gameObject, false, false, 1f, true, false, false, true);

        for (int i = 0; i < _iceChunks.Count; i++)
        {
            _iceChunks[i].Remove(reason);
        }
        _iceChunks.Clear();

        base.Remove(reason);
    }

    public override void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly)
    {
        if (!_target.IsPlayer())
        {
            // Players take unchanged damage, while other targets take 1.5 times as much. For
            // example, 20 becomes 30.
            damage.Amplify(1.5f);
        }
    }

    public override void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true)
    {
        // Any reported damage shatters the ice, whatever the amount.
        Remove(RemoveReasonEnum.Destroyed);
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.Freeze;
    }
}
