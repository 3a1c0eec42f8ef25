/*
 * Gun owned by a player form that applies the player's modules. Homing strength and spread
 * behaviour are read from the form's module handler on each emplacement update. Every shot passes
 * through ShootSingleProjectile. That method spends ammo when required, plays a no-ammo sound on
 * failure, offsets the projectile and applies spread penalties. Projectiles are recorded so
 * RemoveProjectiles can remove every still-active one at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerGun : BaseGun
{
    #region Types

    public enum SpreadType
    {
        NoSpread = 0,
        Spread_DamageReduction = 10,//Projectiles have reduced damage
        Spread_FireRateReduction = 20,//Gun shoots slower
        Spread_NoReduction = 30//Gun shoots normally when spreading
    }

    #endregion

    #region Constants

    /// <summary>
    /// Side shots fire this many degrees either side of the aim. For example, an aim of 90 gives 70
    /// and 110.
    /// </summary>
    private const int SpreadAngle = 20;
    /// <summary>
    /// With the damage-reduction type this applies to every projectile, centre included, so each of
    /// the three deals 67% damage.
    /// </summary>
    private const float SpreadDamageMultiplier = 0.67f;

    #endregion

    #region Editor

    [Tooltip("Does this gun need ammo to shoot (and consumes it)?")]
    public bool useAmmo = true;
    [Tooltip("Type of ammo used, if the player uses more than one ammo type.")]
    public int ammoType;
    [Tooltip("Is this gun affected by the Spread module?")]
    public bool canSpread = true;
    [Tooltip("How this gun reacts to the Spread module.")]
    public SpreadType spreadType = SpreadType.Spread_DamageReduction;
    [Tooltip("Sound, if any, played when trying to shoot without having ammo.")]
    public AudioClip noAmmoSound;
    [Tooltip("Controller vibration intensity upon firing.")]
    public float hapticsIntensity = 0.5f;
    [Tooltip("Base homing capabilities of the projectiles fired. If zero, projectiles will only be homing if the player has the Homing Module. Note: homing attributes also need to be set on the projectiles themselves")]
    public float baseHomingFactor;
    [Tooltip("If the Spread Module is active, reposition the outer shots by this distance.")]
    public Vector2 spreadOffset;

    #endregion

    #region Fields

    private PlayerForm _playerForm;
    private PlayerFormModuleHandler _moduleHandler;

    private List<BaseProjectile> _projectiles = new List<BaseProjectile>();
    private float _homingFactor;
    /// <summary>
    /// Set to NoSpread unless the Spread module value is positive, in which case it takes the
    /// editor spreadType. Subclasses read it, for example to slow their fire rate.
    /// </summary>
    protected SpreadType _effectiveSpreadType;

    #endregion

    #region Virtual Methods

    protected override void UpdateEmplacement()
    {
        base.UpdateEmplacement();
        // Requires a PlayerForm among the parents with a module handler on it; both are looked up
        // again on every emplacement update.
        _playerForm = GetComponentInParent<PlayerForm>();
        _moduleHandler = _playerForm.GetComponent<PlayerFormModuleHandler>();
        _homingFactor = _moduleHandler.AdjustValue(ModulableValueType.Homing, baseHomingFactor);
        // The spread base value is 0, so any module adjustment above zero turns spread on.
        _effectiveSpreadType = (_moduleHandler.AdjustValue(ModulableValueType.Spread, 0) > 0) ? spreadType : SpreadType.NoSpread;
    }

    #endregion

    #region Shoot Methods

    public override BaseProjectile Shoot(int angle, bool freeShot = false, bool sound = true)
    {
        if (_effectiveSpreadType != SpreadType.NoSpread)
        {
            // Side shots pass freeShot as true whatever the caller asked. zOffset -1 sorts them
            // behind the centre shot, and the lower-angle shot uses the flipped offset.
            ShootSingleProjectile(angle - SpreadAngle, spreadOffset.Flip(), true, sound, -1);
            ShootSingleProjectile(angle + SpreadAngle, spreadOffset, true, sound, -1);
        }
        // The centre shot is the one returned; with spread, it fires after the two side shots.
        return ShootSingleProjectile(angle, Vector2.zero, freeShot, sound, 0);
    }

    private BaseProjectile ShootSingleProjectile(int angle, Vector2 positionOffset, bool freeShot, bool sound, int zOffset)
    {
        BaseProjectile projectile = null;
        // With useAmmo off, the ammo check is skipped. Otherwise a failed spend plays the no-ammo
        // sound and leaves projectile null.
        if (useAmmo && !_emplacement.TrySpendAmmo(ammoType, freeShot))
        {
            _audio.Play(noAmmoSound, base.gameObject, false, false, 1f, true, false, false, true);
        }
        else
        {
            projectile = base.Shoot(angle, freeShot, sound);
            if (projectile != null)
            {
                _playerForm.GetPlayerEntity().OnProjectileShot(projectile, hapticsIntensity);
                // The offset is added after the base gun has positioned the projectile.
                projectile.SetPosition(projectile.GetPosition() + positionOffset);
                if (_effectiveSpreadType == SpreadType.Spread_DamageReduction)
                {
                    projectile.AddDamageMultiplier(SpreadDamageMultiplier);
                }
                // Only side shots carry a non-zero zOffset. A projectile without a SpriteRenderer
                // keeps its sorting as is.
                if (zOffset != 0)
                {
                    SpriteRenderer renderer = projectile.GetSpriteRenderer();
                    if (renderer != null)
                    {
                        renderer.sortingOrder += zOffset;
                    }
                }
            }            
        }
        // Added even when null; the list grows with every attempt until RemoveProjectiles clears
        // it.
        _projectiles.Add(projectile);
        return projectile;
    }

    protected override float GetHomingFactor()
    {
        return _homingFactor;
    }

    #endregion

    #region Methods

    public PlayerForm GetPlayerForm()
    {
        return _playerForm;
    }

    public void RemoveProjectiles(RemoveReasonEnum reason)
    {
        // Only entries that are still active are removed, and the whole list is emptied afterwards
        // either way.
        for (int i = _projectiles.Count - 1; i >= 0; i--)
        {
            if (ObjectUtils.IsActive(_projectiles[i]))
            {
                _projectiles[i].Remove(reason);
            }
        }
        _projectiles.Clear();
    }

    #endregion
}
