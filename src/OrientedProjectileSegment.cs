/*
 * Acts as one piece of a segmented projectile and aligns its transform, its main sprite and an
 * optional warning sprite to the firing direction. The segment's transform is rotated by the
 * negated angle, while each orientable gets the direction vector and then has its own rotation
 * reset. SetEnabled toggles the collider and the main sprite together and hides the warning
 * sprite; SetWarningAlpha can bring it back. Bounds come from the collider.
 */
using UnityEngine;

public class OrientedProjectileSegment : BaseProjectile
{
    public BaseOrientable orientable;
    public BaseOrientable warningOrientable;

    private Collider2D _collider;
    private Vector2 _orientation;

    protected override void InitializeBounds()
    {
        base.InitializeBounds();

        _collider = GetComponent<Collider2D>();
    }

    public override void ShootFrom(BaseGun gun, Vector2 unaryVector)
    {
        base.ShootFrom(gun, unaryVector);

        _orientation = unaryVector;
        transform.SetClampedRotation(-DirectionUtils.VectorToAngle360(_orientation));

        orientable.SetOrientation(_orientation);
        orientable.transform.ResetRotation();

        // The warning sprite is optional, but orientable is used without a check and must always
        // be assigned.
        if (warningOrientable != null)
        {
            warningOrientable.SetOrientation(_orientation);
            warningOrientable.transform.ResetRotation();
        }
    }

    public void SetMaterials(Material material, Material warningMaterial)
    {
        SetMaterial(material);
        if (warningOrientable != null)
        {
            warningOrientable.SetMaterial(warningMaterial);
        }
        // The segment and its main sprite share one material, and the warning sprite gets its own.
        orientable.SetMaterial(material);
    }

    public void SetEnabled(bool enable)
    {
        // _collider is fetched in InitializeBounds, so bounds initialization must have run before
        // this call.
        _collider.enabled = enable;
        orientable.SetGameObjectActive(enable);
        // The warning sprite is hidden on both enable and disable; call SetWarningAlpha afterwards
        // to show it.
        SetWarningAlpha(0f);
    }

    public void SetWarningAlpha(float alpha)
    {
        if (warningOrientable != null)
        {
            warningOrientable.GetSpriteRenderer().SetAlpha(alpha);
        }
    }

    public override Bounds GetBounds()
    {
        // This makes sure _collider has been fetched before its bounds are read.
        EnsureBoundsInitialized();
        return _collider.bounds;
    }

    protected override void OnNonDamageableContact(GameObject other)
    {
        // Don't do anything on non-damageable collision.
    }

    public override bool SetFacingRight(bool facingRight, bool immediate = false)
    {
        // This projectile segment is not affected by a change in the player's orientation.
        return false;
    }
}
