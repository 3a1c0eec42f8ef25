/*
 * Directional player attack that takes its direction from the climber's facing angle, truncated to
 * an int, and the form's facing, rather than from the button press.
 */
using UnityEngine;

public class PlayerClimbDirectionalAttack : PlayerAttack
{
    private PlayerSurfaceClimber _climber;

    protected override void Initialize()
    {
        base.Initialize();
        _climber = _form.GetComponentInChildren<PlayerSurfaceClimber>();
    }

    protected override Direction GetAttackDirection(ButtonPress buttonPress)
    {
        return DirectionUtils.AngleToEnum((int)_climber.GetFacingAngle(), _form.IsFacingRight());
    }
}
