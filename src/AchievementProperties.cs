public partial class AchievementProperties : SafeBehaviour {
    private const int EnemiesStuckToForMedusaArrowAchievement = 2;

    public AchievementPropertyEnum[] properties;

    private int _attachedToEnemies;

    /// <summary>
    /// Resets the count whenever the component is enabled, so a re-enabled object starts counting
    /// attachments from zero.
    /// </summary>
    private void OnEnable() {
        _attachedToEnemies = 0;
    }

    public bool HasProperty(AchievementPropertyEnum property) {
        bool found = false;
        // The match test sits in the increment clause, so the loop ends right after the first
        // matching element; an empty array returns false.
        for (int i = 0; i < properties.Length && !found; found = properties[i] == property, i++) { }
        return found;
    }

    public void OnAttachedToEnemy() {
        _attachedToEnemies++;
        // With the threshold of 2, the second attachment and every later one while enabled report
        // the achievement again.
        if (HasProperty(AchievementPropertyEnum.Medusa_Arrow) && _attachedToEnemies >= EnemiesStuckToForMedusaArrowAchievement) {
            Managers.Achievements.OnAchievement(AchievementEnum.Medusa_DestroyByProjectedArrow);
        }
    }
}
