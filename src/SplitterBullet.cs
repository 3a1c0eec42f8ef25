/*
 * Acts as a homing bullet that, when its explosion is spawned, also fires one pooled bullet per
 * angle in directions from its own center. The children are shot through the same gun. When the
 * parent was returned, they are reflected with a player source. Otherwise, if the parent's faction
 * differs from its gun's, they take the parent's faction as their damage source.
 */
using UnityEngine;

public class SplitterBullet : HomingBullet
{
    public DestructibleBullet spawnedBulletPrefab;
    public int[] directions;

    protected override void SpawnExplosion(RemoveReasonEnum reason)
    {
        base.SpawnExplosion(reason);
        // An empty directions array adds no extra bullets.
        for (int i = 0; i < directions.Length; i++)
        {
            DestructibleBullet spawnedBullet = Managers.Pool.PopFromPool<DestructibleBullet>(spawnedBulletPrefab, null);
            spawnedBullet.ShootFrom(_gun, DirectionUtils.AngleToUnaryVector(directions[i])); // Shoot it with the _gun, that way it avoids collision with owners bullet (if bullet came from this _gun)
            // The position is set after ShootFrom, so every child starts at this bullet's center.
            spawnedBullet.SetCenter(GetCenter());

            if (reason == RemoveReasonEnum.Returned)
            {
                spawnedBullet.Reflect(DamageUtils.GetFactionSource(FactionEnum.Players), 1f, false);
            }
            else if (GetFaction() != _gun.GetFaction())
            {
                spawnedBullet.SetDamageSource(DamageUtils.GetFactionSource(GetFaction()));
            }
        }
    }
}
