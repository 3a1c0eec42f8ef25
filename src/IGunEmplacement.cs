using UnityEngine;

/// <summary>
/// What a gun is mounted on: it pays the ammo, takes the recoil and decides whether the gun may shoot.
/// </summary>
public interface IGunEmplacement : IDamageSource {
    CanAttackEnum CanAttack();
    AttackTokenType GetAttackTokenType();
    bool TrySpendAmmo(int ammoType, bool freeShot = false);
    void ApplyRecoil(Vector2 baseRecoil, Vector2 direction);
    void OnStartShooting();
    bool IsActive();
}
