/*
 * Bullet that crawls along surfaces and weakens over its lifetime. Each physics step it looks for
 * a crawlable surface overlapping the crawl-check bounds and removes itself if there is none or
 * its lifetime has run out. Otherwise it moves as a normal bullet and scales its damage by the
 * fraction of lifetime remaining.
 */
using UnityEngine;

public class Shockwave : DestructibleBullet {
    [Tooltip("Collider that determines if the shockwave is still attached to a crawlable surface.")]
    public Collider2D crawlCheck;

    [Tooltip("Mask that determines what is a crawlable surface.")]
    public LayerMask crawlableSurfaces;

    [Tooltip("Duration of the shockwave.")]
    public float lifetime = 2f;

    private float _creationTime;

    public override void ShootFrom(BaseGun gun, Vector2 unaryVector) {
        base.ShootFrom(gun, unaryVector);
        SetFacingRight(gun.IsFacingRight(), true);
        _creationTime = Time.time;
    }

    protected override void PhysicsUpdate() {
        Collider2D surface = Physics2D.OverlapBox(crawlCheck.bounds.center, crawlCheck.bounds.size, 0f, crawlableSurfaces);
        float timeLeft = _creationTime + lifetime - Time.time;

        // Losing the surface is checked before the timeout, so it takes priority as the removal
        // reason.
        if (surface == null) {
            Remove(RemoveReasonEnum.Dependency);
        } else if (timeLeft < 0) {
            Remove(RemoveReasonEnum.TimeOut);
        } else {
            base.PhysicsUpdate();

            float healthRatio = timeLeft / lifetime;
            // Linear falloff truncated to int. Example: base 50 with 0.5 s left of 2 s gives a
            // ratio of 0.25, so 12.5, which becomes 12.
            _currentDamage.defaultDamage = (int)(baseDamage.defaultDamage * healthRatio);
            _currentDamage.structureDamage = (int)(baseDamage.structureDamage * healthRatio);
            _currentDamage.resonantDamage = (int)(baseDamage.resonantDamage * healthRatio);
        }
    }
}
