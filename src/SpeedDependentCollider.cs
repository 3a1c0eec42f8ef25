using UnityEngine;

// Behavior that turns off or reverses when the speed is positively or negatively higher than a threshold
// Can be used in conjunction with an attack collider to turn off an attack when the actor falls.
public class SpeedDependentCollider : SafeBehaviour
{
    public float threshold = 0f;
    public bool checkX = false;

    public bool enableIfHigher = false;
    
    // Components
    private PhysicalObject _physicalObject;
    private Collider2D _collider;


    // Initializes components
    protected override void Initialize()
    {
        base.Initialize();

        _physicalObject = GetComponentInParent<PhysicalObject>();
        _collider = GetComponent<Collider2D>();
    }

    // Checks for completion
    void Update()
    {
        var velocity = _physicalObject.GetVelocity();
        var speed = checkX ? velocity.x : velocity.y;
        // E.g. threshold 0 on y with enableIfHigher false keeps the collider only while falling.
        _collider.enabled = enableIfHigher ? speed > threshold : speed < threshold;
    }
}
