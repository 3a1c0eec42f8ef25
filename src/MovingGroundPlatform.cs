using UnityEngine;

/// <summary>
/// Ground platform that has a post-spawn velocity.
/// </summary>
public class MovingGroundPlatform : GroundPlatform
{
    public Vector2 velocity;

    #region Cached references
    private Rigidbody2D _rigidbody;
    #endregion

    protected override void Initialize()
    {
        base.Initialize();

        _rigidbody = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        // Set on every enable, so a pooled platform restarts at its configured velocity.
        _rigidbody.velocity = velocity;
    }
}
