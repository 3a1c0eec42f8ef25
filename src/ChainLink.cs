/*
 * A shatterable chain segment that turns its orientable component, if any, to the direction Chain
 * passes in.
 */
using UnityEngine;

public class ChainLink : Shatterable
{
    private BaseOrientable _orientable;

    protected override void Initialize()
    {
        base.Initialize();
        _orientable = GetComponent<BaseOrientable>(false);
    }

    public void UpdateOrientable(Vector2 chainDirection)
    {
        if (_orientable)
        {
            _orientable.SetOrientation(chainDirection);
        }
    }
}
