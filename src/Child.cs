using UnityEngine;

// Component that depends on another parent for its position and movement
public class Child : PoolObject
{
    // Parent behind this component
    protected SafeBehaviour _parent;

    // Optional extensions to attachment
    protected MoveParams _moveParams;
    
    // Changes the parent reference
    public virtual void SetParent(SafeBehaviour parent, MoveParams moveParams)
    {
        _parent = parent;
        _moveParams = moveParams;
        // Positions the child immediately rather than waiting for the next frame.
        Update();
    }

    // Called at every frame
    protected virtual void Update()
    {
        // If no parent is available or if the parent reference is outdated, get rid of this object
        if (_parent.IsActive())
        {
            MoveToParent();
        }
        else
        {
            Remove(RemoveReasonEnum.Dependency);
        }
    }
    
    // Re-positions this object attached to the parent
    protected void MoveToParent()
    {
        this.MoveChild(_parent, _moveParams);
    }
}
