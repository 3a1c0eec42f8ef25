/*
 * Holds the global gravity factor and bullet magnetism and turns magnetism into an acceleration
 * that pulls a pursuer toward a target, or pushes it away when magnetism is negative.
 */
using UnityEngine;

public class PhysicsManager : BaseManager
{
    public float enemyBulletMagneticAttraction;
    public float enemyBulletMagneticRepulsion;
    public float playerBulletMagneticAttraction;
    public float playerBulletMagneticRepulsion;
    public PhysicsMaterial2D groundableActorMaterial;
    

    private float _gravityFactor = 1f;
    private float _bulletMagnetism;



    public float GetGravityFactor()
    {
        return _gravityFactor;
    }

    public void SetGravityFactor(float factor)
    {
        _gravityFactor = factor;
    }


    public float getBulletMagnetism()
    {
        return _bulletMagnetism;
    }

    public void SetBulletMagnetism(float magnetism)
    {
        _bulletMagnetism = magnetism;
    }

    /// <summary>
    /// Multiplies the unit direction from pursuer to target by magnetism, a faction coefficient and
    /// an inverse-distance factor that is capped at 1 within one unit. E.g. magnetism 2,
    /// coefficient 3, distance 4: 2*3*0.25 = 1.5.
    /// </summary>
    public Vector2 GetMagneticAcceleration(PhysicalObject pursuer, ITarget target)
    {
        Vector2 target_pursuer = target.GetCenter() - pursuer.GetCenter();
        float magnitude = target_pursuer.magnitude;
        Vector2 result = target_pursuer.normalized;
        result *= _bulletMagnetism;


        // A target in the Players faction means the pursuer is treated as an enemy bullet, which
        // selects the enemy coefficients.
        bool isEnemy = (target.GetFaction() == FactionEnum.Players);
        if(_bulletMagnetism > 0)
        {
            result *= (isEnemy) ? enemyBulletMagneticAttraction : playerBulletMagneticAttraction;
        }
        else
        {
            result *= (isEnemy) ? enemyBulletMagneticRepulsion : playerBulletMagneticRepulsion;
        }
        
        float distanceFactor = (magnitude <= 1) ? 1f : 1 / magnitude;

        result *= distanceFactor;
        return result;
    }
}
