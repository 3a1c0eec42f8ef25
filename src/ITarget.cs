using UnityEngine;

/// <summary>
/// Anything that can be aimed at, damaged and debuffed: actors and weak points.
/// </summary>
public interface ITarget : IDamageable, IBounded {
    int GetValue();
    void AddMaxHealth(int health);
    /// <summary>
    /// Takes a delay, so implementers must keep a history of past centers.
    /// </summary>
    Vector2 GetOldCenter(float delay);
    void SetCenter(Vector2 center);
    float GetSubmersion();
    bool IsTargetable(bool checkBounds = true);
    bool IsMobile();
    bool IsPlayer();
    bool IsStealth();
    bool IsUnderground();
    void InstantKill();
    void AttachDebuff(BaseDebuff debuff);
    void DetachDebuff(BaseDebuff debuff);
    void SetHitStun(float duration);
    void SetState(PhysicalStateEnum state, bool enable);
    void SetMindControlled(bool mindControlled, IEntity master = null);
    /// <summary>
    /// default(Vector2) is the zero vector, which is the velocity used when none is passed.
    /// </summary>
    void SetThrown(bool thrown, IDamageSource thrownBy, Vector2 velocity = default(Vector2), bool preventRegrab = false);
}
