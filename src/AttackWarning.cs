using UnityEngine;

/// <summary>
/// Warns that an attack is coming: shows a marker in the warning color and plays the warning sound.
/// </summary>
public class AttackWarning : SafeBehaviour {
    [Tooltip("Marker shown while the attack is being prepared; tinted with the warning color.")]
    public SpriteRenderer marker;

    protected override void Initialize() {
        base.Initialize();
        if (marker != null) {
            marker.enabled = false;
        }
    }

    public void StartWarning() {
        EnsureInitialized();
        if (marker != null) {
            marker.color = Managers.Preferences.GetWarningColor();
            marker.enabled = true;
        }
        Managers.Audio.PlayAttackWarning(this);
    }

    public void StopWarning() {
        if (marker != null) {
            marker.enabled = false;
        }
    }
}
