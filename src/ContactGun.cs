/*
 * On a trigger contact, plays a pooled effect at the gun's x and the top of the touching collider,
 * applies a 0.08 s hit stop to the parent actor and fires a free shot at the fixed angle. The
 * projectile is then moved to that contact point.
 */
using UnityEngine;

public class ContactGun : BaseGun
{
    public int angle;
    public AudioVisualEffect contactEffectPrefab;
    
    private PoolManager _pool;
    private BaseActor _actor;

    protected override void Initialize()
    {
        base.Initialize();
        _pool = Managers.Pool;
        _actor = GetComponentInParent<BaseActor>();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Vector2 contactPosition = new Vector2(GetPosition().x, collider.bounds.max.y);
        AudioVisualEffect e = _pool.PopFromPool<AudioVisualEffect>(contactEffectPrefab);
        if (e != null)
        {
            e.Init(contactPosition);
        }
        _actor.HitStop(true, 0.08f);
        BaseProjectile projectile = Shoot(angle, true);
        if (projectile != null)
        {
            projectile.SetPosition(contactPosition);
        }
    }
}
