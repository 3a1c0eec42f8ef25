/*
 * Ground that registers its fluid with the fluid manager, at a level equal to its collider's world
 * top plus heightOffset.
 */
using UnityEngine;

public class FluidGround : Ground
{
    #region Editor

    public FluidEnum fluid;
    public float heightOffset;

    #endregion

    #region Methods

    protected override void Initialize()
    {
        base.Initialize();
        Bounds bounds = GetComponent<BoxCollider2D>().GetGlobalBounds();
        Managers.Fluid.SetFluid(fluid, heightOffset + bounds.max.y);
    }

    #endregion
}
