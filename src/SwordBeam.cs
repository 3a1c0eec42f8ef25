/*
 * Counts the distinct entities a pooled beam damages and reports an achievement once three have
 * been hit. The set is cleared on each pop, so counts never carry over between reuses.
 */
using System.Collections.Generic;

public class SwordBeam : Beam
{
    private const int HitEnemiesForAchievement = 3;

    private HashSet<IEntity> _hitEnemies = new HashSet<IEntity>();

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        _hitEnemies.Clear();
    }

    public override void OnOutgoingDamage(DamageResult result, IDamageable target)
    {
        base.OnOutgoingDamage(result, target);

        if (target is IEntity enemy)
        {
            _hitEnemies.Add(enemy);
            // Once three distinct entities are counted, every further damage event calls
            // OnAchievement again, including repeat hits on the same entity.
            if (_hitEnemies.Count >= HitEnemiesForAchievement)
            {
                Managers.Achievements.OnAchievement(AchievementEnum.HitThreeEnemiesSwordBeam);
            }
        }
    }
}
