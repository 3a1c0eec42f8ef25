using UnityEngine;

// Triggers an animation state randomly
public class RandomAnimationTrigger : SafeBehaviour
{
    // Time to check again
    public float period = 1f;
    
    // Chance to check
    public float chance = .5f;

    // The animation to trigger
    private Animator _animator;
    
    // Last check time
    private float _lastCheck = 0f;
    
    // Initializes the component
    protected override void Initialize()
    {
        base.Initialize();

        // Fetch componenets
        _animator = GetComponent<Animator>();
    }

    // Checks for transitions
    void Update()
    {
        if (_lastCheck < Time.time)
        {
            // Schedules the next check one period ahead, so the trigger fires at most once per
            // period with the given probability.
            _lastCheck = Time.time + period;
            if (Random.value < chance)
            {
                // The Animator must define a trigger parameter named "Random".
                _animator.SetTrigger("Random");
            }
        }
    }
}
