/*
 * Base for pooled environmental hazards. Editor data gives icons, relative frequency, allowed
 * world types and an optional sky; subclasses report their type and may affect entities, supply a
 * foreground or block vision. On Initialize it runs AffectEntity on every entity already
 * registered, then subscribes so entities registered later get the same treatment. It also serves
 * as a gun emplacement on the environment faction with no parent damage source. Its attack check
 * always reports enabled and its ammo check always succeeds, so guns mounted on a hazard are never
 * held back by it.
 */
using System.Linq;
using UnityEngine;

public abstract class BaseHazard : PoolObject, IGunEmplacement
{
    #region Editor

    [Tooltip("Icon that symbolizes this hazard.")]
    public Sprite icon;
    [Tooltip("Large icon that symbolizes this hazard.")]
    public Sprite largeIcon;
    [Tooltip("Relative frequency of this specific hazard on each applicable planet, compared to others.")]
    public float frequency = 1f;
    [Tooltip("World types that this hazard is restricted to. If empty, the hazard can apply to any world.")]
    public WorldType[] applicableWorlds;
    [Tooltip("Special sky that this hazard replaces the normal sky with, if any.")]
    public SkyInfo skyInfo;

    #endregion

    #region Virtual Methods

    protected override void Initialize()
    {
        base.Initialize();
        // Existing entities are handled first and the event covers the rest, so entities present
        // now and those registered later both pass through AffectEntity.
        foreach (IEntity entity in Managers.Entity.GetEntities())
        {
            AffectEntity(entity);
        }
        Managers.Entity.entityRegisterEvent += AffectEntity;
    }

    public abstract HazardEnum GetHazardType();

    protected virtual void AffectEntity(IEntity entity)
    {
    }

    public virtual SceneForeground GetForegroundPrefab()
    {
        return null;
    }

    #endregion

    #region Methods

    public bool CanApply(WorldType worldType)
    {
        return applicableWorlds == null || applicableWorlds.Length == 0 || applicableWorlds.Contains(worldType);
    }

    public virtual bool ObstructsVision()
    {
        return false;
    }

    /// <summary>
    /// The base returns false for any point. FogHazard overrides this with a distance test.
    /// </summary>
    public virtual bool ObstructsVision(Vector2 point)
    {
        return false;
    }

    #endregion

    #region IGunEmplacement implementation

    public FactionEnum GetFaction()
    {
        return FactionEnum.Environment;
    }

    public IDamageSource GetParentDamageSource(bool traverseSubEntities = false)
    {
        return null;
    }

    public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target)
    {
    }

    public void OnOutgoingDamage(DamageResult result, IDamageable target)
    {
    }

    public AttackTokenType GetAttackTokenType()
    {
        return AttackTokenType.None;
    }

    public bool IsElite()
    {
        return false;
    }

    public CanAttackEnum CanAttack()
    {
        return CanAttackEnum.Enabled;
    }

    /// <summary>
    /// Reports success without consuming anything, so ammo never limits guns mounted here.
    /// </summary>
    public bool TrySpendAmmo(int ammoType, bool freeShot)
    {
        return true;
    }

    public void OnStartShooting()
    {
    }

    public void ApplyRecoil(Vector2 recoild, Vector2 shootVector)
    {
    }

    #endregion
}
