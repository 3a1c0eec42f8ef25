/*
 * Resolves the emplacement the gun is mounted on and fires single pooled projectiles, applying
 * spread, homing factor, shot sound, recoil on the emplacement and the onShoot callback. Faction,
 * facing, damage source and elite status are all read through that emplacement, which is looked up
 * again whenever the gun is popped from the pool.
 */
using UnityEngine;

public class BaseGun : Preloadable, IAttachable, IBounded, IComponent, IPoppable
{
    public delegate void OnShootDelegate (BaseProjectile projectile, int angle, bool freeShot, bool sound);
    
    public BaseProjectile projectilePrefab;
    public AudioClip shotSound;
    public int spread;
    [Tooltip("Recoil velocity. Vertical recoil is only applied in midair, and always applied upwards.")]
    public Vector2 recoil;
    public OnShootDelegate onShoot;

    protected IGunEmplacement _emplacement;
    protected AudioManager _audio;
    private Bounds _bounds = new Bounds(Vector3.zero, Vector2.one * 0.1f);

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        if (projectilePrefab != null)
        {
            // Projectiles are preloaded with the large constant whatever instances argument was
            // passed.
            projectilePrefab.EnsurePreloaded(pool, GameConstants.VeryLargePreloadAmount);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();
        _audio = Managers.Audio;
        UpdateEmplacement();
    }

    public void OnPop(bool isNew)
    {
        UpdateEmplacement();

    }

    /// <summary>
    /// Prefers the form entity found from this object and falls back to the nearest IGunEmplacement
    /// among the parents.
    /// </summary>
    protected virtual void UpdateEmplacement()
    {
        _emplacement = gameObject.GetFormEntity(true);
        if (_emplacement == null)
        {
            _emplacement = this.GetComponentInParent<IGunEmplacement>();
        }
    }
    
    public virtual CanAttackEnum CanAttack()
    {
        return _emplacement.CanAttack();
    }

    /// <summary>
    /// The base gun fires one shot at once; AIGun overrides this to schedule a charged burst
    /// instead.
    /// </summary>
    public virtual void StartShooting(int angle, bool freeShot = false)
    {
        Shoot(angle, freeShot);
    }

    public virtual void StopShooting()
    {
    }

    /// <summary>
    /// Returns null and does nothing else when the pool yields no projectile. The aim is the angle
    /// plus the offset from RandomUtils.Noise with spread. Recoil is handed to the emplacement only
    /// when it is non-zero, and onShoot receives the angle without that offset.
    /// </summary>
    public virtual BaseProjectile Shoot(int angle, bool freeShot = false, bool sound = true)
    {
        BaseProjectile projectile = Managers.Pool.PopFromPool<BaseProjectile>(projectilePrefab);

        if (projectile != null)
        {
            Vector2 direction = DirectionUtils.AngleToUnaryVector(angle + RandomUtils.Noise(spread, false));
            projectile.SetFreeShot(freeShot);
            projectile.SetHomingFactor(GetHomingFactor());
            projectile.ShootFrom(this, direction);
            if (sound && shotSound != null)
            {
                _audio.Play(shotSound, gameObject);
            }
            if (recoil != Vector2.zero)
            {
                _emplacement.ApplyRecoil(recoil, direction);
            }
            if (onShoot != null)
            {
                onShoot(projectile, angle, freeShot, sound);
            }
        }

        return projectile;
    }

    public IDamageSource GetDamageSource()
    {
        return _emplacement;
    }

    public FactionEnum GetFaction()
    {
        return _emplacement.GetFaction();
    }

    public bool IsFacingRight()
    {
        return _emplacement.IsFacingRight();
    }

    public IGunEmplacement GetEmplacement()
    {
        return _emplacement;
    }

    /// <summary>
    /// Bounds is a struct, so callers get a copy of a fixed 0.1-unit box moved to the gun's current
    /// center.
    /// </summary>
    public Bounds GetBounds()
    {
        _bounds.center = GetCenter();
        return _bounds;
    }

    protected virtual float GetHomingFactor()
    {
        return 1f;
    }

    /// <summary>
    /// Elite status comes from the root entity of the emplacement; a missing root counts as not
    /// elite.
    /// </summary>
    public bool IsElite()
    {
        IEntity rootEntity = GetDamageSource().GetRootEntity(false);
        return rootEntity != null && rootEntity.IsElite();
    }
}
