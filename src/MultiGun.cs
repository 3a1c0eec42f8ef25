/*
 * Player gun that fires from every child transform in turn instead of from one point. It fires in
 * bursts of burstGuns children, with burstDelay between bursts. Each child's shot goes through
 * PlayerGun's shooting, so ammo, spread and homing apply per child, and the projectile is then
 * moved to the child's jittered position. With radialShooting, each child's angle points outward
 * from the gun's own position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiGun : PlayerGun
{
    #region Editor

    [Tooltip("Number of guns firing at once per burst.")]
    public int burstGuns = 1;
    [Tooltip("Delay between each burst and the next.")]
    public float burstDelay;
    [Tooltip("Random noise added to each gun position before shooting.")]
    public Vector2 gunPositionNoise = Vector2.zero;
    [Tooltip("If true, bullets will shoot in the direction of the line between the multigun and each gun.")]
    public bool radialShooting;

    #endregion

    #region Fields

    private List<Transform> _children = new List<Transform>();

    #endregion

    #region Methods

    protected override void Initialize()
    {
        base.Initialize();
        // GetComponentsInChildren includes this transform, so it is removed next; deeper
        // descendants stay in the list. The list order sets the firing order.
        _children.AddRange(GetComponentsInChildren<Transform>());
        _children.Remove(transform);
        // Clamped to at least 1 so the burst loop always advances.
        burstGuns = Mathf.Max(1, burstGuns);
    }

    #endregion

    #region Methods

    public override BaseProjectile Shoot(int angle, bool freeShot = false, bool sound = false)
    {
        StartCoroutine(ShootCoroutine(angle, freeShot, sound));
        // Firing happens over time in the coroutine, so no single projectile can be returned here.
        return null;
    }

    private IEnumerator ShootCoroutine(int angle, bool freeShot = false, bool sound = false)
    {
        // For example, 5 children with burstGuns 2 fire as [0,1], [2,3], [4], each followed by
        // burstDelay.
        for (int i = 0; i < _children.Count; i += burstGuns)
        {
            ShootBurst(i, Mathf.Min(i + burstGuns, _children.Count), angle, freeShot, sound);
            yield return new WaitForSeconds(burstDelay);
        }
    }

    private void ShootBurst(int firstGun, int lastGun, int angle, bool freeShot = false, bool sound = false)
    {
        for (int i = firstGun; i < lastGun; i++)
        {
            ShootGun(i, angle, freeShot, sound);
        }
    }

    private void ShootGun(int i, int angle, bool freeShot = false, bool sound = false)
    {
        Vector2 position = _children[i].GetPosition() + RandomUtils.Noise(gunPositionNoise, true);
        if (radialShooting)
        {
            // Uses the jittered child position, mirrored when facing left.
            angle = (int)DirectionUtils.VectorToAngle360(VectorExtensions.FlipIfNeeded(position - GetPosition(), !IsFacingRight()));
        }
        // The spread noise is added after any radial angle, so it applies in both modes.
        angle += RandomUtils.Noise(spread);
        // This is PlayerGun.Shoot, so with a spread module each child also fires two side shots.
        // Only the returned centre projectile is moved to the child.
        BaseProjectile projectile = base.Shoot(angle, freeShot, sound);
        if (projectile != null)
        {
            projectile.SetPosition(position);
        }    
    }

    #endregion
}
