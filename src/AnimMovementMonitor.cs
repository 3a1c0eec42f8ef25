/*
 * Drives the animator's Move flag from whether the transform's position changed since the previous
 * Update, writing the parameter only when that moving state flips.
 */
using UnityEngine;

public class AnimMovementMonitor : SafeBehaviour
{
    private Animator _animator;
    private Vector3 _position;
    private bool _moving;

    private void Start()
    {
        _animator = GetComponent<Animator>();
        _position = transform.position;
    }

    private void Update()
    {
        bool moving = _position != transform.position;
        if (moving != _moving)
        {
            _animator.SetBool(AnimatorConstants.Move, moving);
            _moving = moving;
        }
        _position = transform.position;
    }
}
