/*
 * Active module that remotely detonates the player's bullets one after another. It listens to the
 * player entity's projectile-shot event and keeps each destructible bullet that can explode.
 * Activation starts a coroutine on the entity that takes the collected list, drops inactive
 * bullets, and removes the rest in random order with an even pause between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileDetonatorModule : AnimatedActiveModule {

    public float totalDetonationTime;

    public float minDetonationInterval;

    public float maxDetonationInterval;

    private List<DestructibleBullet> _bullets = new List<DestructibleBullet>();

    public override ModuleAnimType GetAnimationType() {
        return ModuleAnimType.Command;
    }

    public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm character, int moduleIndex, bool isPassive = false) {
        base.SetPlayerForm(moduleHandler, character, moduleIndex, isPassive);

        character.GetPlayerEntity().projectileShotEvent += OnProjectileShot;
    }

    protected override void Activate() {
        base.Activate();

        _entity.StartCoroutine(DetonationCoroutine());
    }

    private IEnumerator DetonationCoroutine() {
        // Swapping in a fresh list means bullets fired during the detonation collect for the next
        // activation rather than changing the list being walked.
        List<DestructibleBullet> bulletsToProcess = _bullets;
        _bullets = new List<DestructibleBullet>();

        bulletsToProcess.Shuffle();
        // Walks backwards so that RemoveAt does not skip entries.
        for (int bulletIndex = bulletsToProcess.Count - 1; bulletIndex >= 0; bulletIndex--) {
            if (!bulletsToProcess[bulletIndex].IsActive()) {
                bulletsToProcess.RemoveAt(bulletIndex);
            }
        }

        // Spreads the total time over the bullets, then caps the result to the min and max
        // interval. Example: a total of 2 s with 4 bullets gives 0.5 s. With no bullets the loop
        // below runs zero times.
        float interval = totalDetonationTime / bulletsToProcess.Count;
        interval = interval.Cap(minDetonationInterval, maxDetonationInterval);
        WaitForSeconds wait = new WaitForSeconds(interval);
        for (int bulletIndex = 0; bulletIndex < bulletsToProcess.Count; bulletIndex++) {
            // Rechecked because a bullet can disappear during an earlier wait. Only a bullet that
            // actually detonates adds a pause.
            if (bulletsToProcess[bulletIndex].IsActive()) {
                bulletsToProcess[bulletIndex].Remove(RemoveReasonEnum.RemoteDetonation);
                yield return wait;
            }
        }
    }

    private void OnProjectileShot(BaseProjectile projectile) {
        DestructibleBullet bullet = projectile as DestructibleBullet;
        if (bullet != null && CanBeDetonated(bullet)) {
            _bullets.Add(bullet);
        }
    }

    private bool CanBeDetonated(DestructibleBullet bullet) {
        // A bullet qualifies if it has base explosion damage or a remote-detonation explosion
        // prefab.
        return bullet.baseExplosionDamage.defaultDamage > 0 || bullet.remoteDetonationExplosionPrefab != null;
    }

    public override void Remove(RemoveReasonEnum reason) {
        _playerForm.GetPlayerEntity().projectileShotEvent -= OnProjectileShot;
    }
}
