using UnityEngine;

// Manages grab attacks
public class ProjectileGrabController : BaseGrabController
{
    // Components
    private BaseProjectile _projectile;

    // Initializes the component
    protected override void Initialize()
    {
        base.Initialize();

        _projectile = GetComponent<BaseProjectile>();
    }


    // == Behaviors ==

    // Obtains the ultimate entity behind this grab controller
    protected override IDamageSource GetThrower()
    {
        return _projectile.GetRootDamageSource();
    }
}
