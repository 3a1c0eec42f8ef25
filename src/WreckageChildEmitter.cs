/// <summary>
/// Controls debris particles like smoke and bubbles.
/// </summary>
public class WreckageChildEmitter : Child {
  public ParticleSystemWrapper smoke;
  public ParticleSystemWrapper bubbles;

  FluidManager _fluidManager;

  protected override void Initialize() {
    base.Initialize();
    _fluidManager = Managers.Fluid;
  }

  void OnEnable() {
    SetZ(smoke.GetReferenceRenderer(), 0);
  }

  public override void SetParent(SafeBehaviour parent, MoveParams moveParams = null) {
    base.SetParent(parent, moveParams);
    // Bubbles collide with the fluid plane, which is set again each time the emitter gets a
    // parent.
    bubbles.SetCollisionPlane(0, _fluidManager.fluidPlane);
  }

  /// <summary>
  /// Above the fluid level only smoke emits. Below it, bubbles emit when there is water, and
  /// otherwise neither does.
  /// </summary>
  protected void FixedUpdate() {
    if (IsSubmerged()) {
      if (_fluidManager.HasWater()) {
        smoke.SetEmission(false);
        bubbles.SetEmission(true);
      } else {
        smoke.SetEmission(false);
        bubbles.SetEmission(false);
      }
    } else {
      smoke.SetEmission(true);
      bubbles.SetEmission(false);
    }
  }

  private bool IsSubmerged() {
    return GetPosition().y < _fluidManager.GetFluidLevel();
  }

  /// <summary>
  /// Passes the same sorting layer and order to both particle systems, so they draw together with
  /// this object.
  /// </summary>
  public override void SetZ(int sortingLayerID, int sortingOrder) {
    base.SetZ(sortingLayerID, sortingOrder);
    smoke.SetZ(sortingLayerID, sortingOrder);
    bubbles.SetZ(sortingLayerID, sortingOrder);
  }
}
