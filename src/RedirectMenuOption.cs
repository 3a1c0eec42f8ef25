using UnityEngine;

public class RedirectMenuOption : BaseMenuOption
{
    #region Private fields
    /// <summary>
    /// The direction
    /// </summary>
    private Vector2i _direction;
    #endregion

    #region Position methods
    /// <summary>
    /// Attempts to redirect a cursor movement.
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="movement">The movement.</param>
    /// <returns>Whether the redirection is conclusive</returns>
    public override bool Redirect(ref Vector2i position, Vector2i movement)
    {
        // Moving away from the stored direction, such as direction (1,0) with movement (-1,0),
        // passes straight through. Any other movement is bent into the direction. A zero direction
        // always passes movement through.
        if (_direction != Vector2i.zero && movement + _direction != Vector2i.zero) position += _direction;
        else position += movement;
        return true;
    }
    #endregion

    #region Direction methods
    /// <summary>
    /// Sets the direction.
    /// </summary>
    /// <param name="direction">The direction.</param>
    public void SetDirection(Vector2i direction)
    {
        // Y is negated, so a direction given in screen-up terms matches the menu grid's row order.
        _direction = new Vector2i(direction.x, -direction.y);
    }
    #endregion
}
