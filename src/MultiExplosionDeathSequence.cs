/*
 * Stages a drawn-out destruction. The animation is frozen, then a fixed number of small explosions
 * go off at random points inside the actor's colliders, with the delay between them shrinking step
 * by step. During these steps the actor blinks and is tinted red or white more strongly each step.
 * Light rays may appear around it at intervals. A large explosion at an anchor of the combined
 * collider bounds finishes the sequence, and then every light ray is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiExplosionDeathSequence : BaseExplosiveDeathSequence {
  [Header("Colorization")]
  [Tooltip("Speed at which the actor turns red (or white).")]
  public float colorizationFactor = 2f;
  [Tooltip("If true, the actor turns pure white instead of being colored red.")]
  public bool turnWhite;

  [Header("Small Explosions")]
  [Tooltip("Prefab of the smaller, repeated explosions.")]
  public Explosion smallExplosionPrefab;
  [Tooltip("Number of smaller explosions.")]
  public int steps = 20;
  [Tooltip("Time between the first and second small explosions. Each successive explosion happens progressively faster.")]
  public float startingTimeBetweenSteps = 0.2f;
  [Tooltip("Time between the second-to-last and last small explosions.")]
  public float endTimeBetweenSteps = 0.1f;

  [Header("Blinking")]
  [Tooltip("Make the actor blink during the death sequence.")]
  public bool blink = true;
  [Tooltip("Start blinking on and off after this many small explosions.")]
  public int startBlinkingOnStep = 4;

  [Header("Light Rays")]
  [Tooltip("Prefab of the light rays that appear during the death sequence.")]
  public LightRay lightRayPrefab;
  [Tooltip("Time between light rays.")]
  public float lightRayInterval = 1f;
  [Tooltip("How far away from the center and close to the edges the light rays appear.\n" +
           "0 = right on the center, 1 = right on the edge.")]
  public Vector2 lightRayExcentricity = Vector2.one;

  [Header("Large Explosions")]
  [Tooltip("Prefab of the big explosion at the end.")]
  public Explosion largeExplosionPrefab;
  [Tooltip("Anchor relative to the collider bounds for the big explosion.")]
  public Vector2 explosionAnchor = new Vector2(0.5f, 0.5f);

  private Collider2D[] _colliders;
  private readonly List<LightRay> _lightRays = new List<LightRay>();

  protected override void Preload(PoolManager pool, int instances = -1) {
    base.Preload(pool);
    smallExplosionPrefab.EnsurePreloaded(pool, GameConstants.LargePreloadAmount);
    largeExplosionPrefab.EnsurePreloaded(pool);
    if (lightRayPrefab != null) {
      lightRayPrefab.EnsurePreloaded(pool);
    }
  }

  protected override void StartDeath(Vector2 knockbackVelocity) {
    base.StartDeath(knockbackVelocity);
    _animator.speed = 0f;  // Freezes the destruction animation
  }

  protected override IEnumerator ProcessDeathCoroutine() {
    yield return base.ProcessDeathCoroutine();

    // The colliders are collected once. They feed both the random explosion points and the bounds
    // of the final explosion, so at least one collider must exist.
    _colliders = GetComponentsInChildren<Collider2D>();
    var stepDelay = startingTimeBetweenSteps;
    // The delay shrinks linearly and is reduced before each wait. For example, 0.2 start, 0.1 end
    // and 20 steps give a delta of 0.005, so the first wait is 0.195 and the twentieth is 0.1.
    var stepDelayDelta = (startingTimeBetweenSteps - endTimeBetweenSteps) / steps;

    if (lightRayPrefab != null) {
      StartCoroutine(LightRaysCoroutine());
    }

    for (int i = 0; i < steps; i++) {
      // A grounded actor is stopped at every step so it stays in place while exploding.
      if (_form.IsGrounded()) {
        _form.SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);
      }

      var explosion = _objectPool.PopFromPool(smallExplosionPrefab);
      if (explosion != null) {
        explosion.SetVolumeFactor(0.7f);
        explosion.Init(GetRandomPosition());
      }

      // Blinking starts after startBlinkingOnStep. With 4, the first toggle happens at step 5, and
      // the actor is visible on even steps.
      if (blink && i > startBlinkingOnStep) {
        _form.SetVisible(i % 2 == 0);
      }
      // The tint strength is i times colorizationFactor divided by steps, capped at 1. With the
      // defaults of 2 and 20 steps it reaches full strength at step 10.
      _entity.SetColorization(ColorizeSourceEnum.Death, turnWhite ? ColorizeType.Overlay : ColorizeType.Replace,
          turnWhite ? Colors.White : Colors.DarkRed, Mathf.Min(1f, i * colorizationFactor / steps));

      stepDelay -= stepDelayDelta;
      yield return new WaitForSeconds(stepDelay);
    }

    // Restores visibility because the blinking may have left the actor hidden.
    _form.SetVisible(true);

    // The last explosion's bigger
    var position = (Vector3) MathUtils.GetAnchoredPosition(
        ObjectUtils.CalculateTotalGlobalBounds(_colliders), explosionAnchor);
    yield return ExplodeCoroutine(largeExplosionPrefab, new ActualDamage(DamageConstants.LargeExplosionDamage),
        position);

    // Remove all the current light rays when the death is done
    for (int i = 0; i < _lightRays.Count; i++) {
      _lightRays[i].Remove(RemoveReasonEnum.TimeOut);
    }
    _lightRays.Clear();
  }

  private IEnumerator LightRaysCoroutine() {
    var wait = new WaitForSeconds(lightRayInterval);
    // This loop has no exit. Each interval it parents a ray to the form, places it on the edge of
    // the form's bounds scaled by lightRayExcentricity, points it outward from the centre and
    // records it for the final cleanup.
    while (true) {
      yield return wait;
      var lightRay = _objectPool.PopFromPool(lightRayPrefab, _form.transform);
      if (lightRay != null) {
        var bounds = _form.GetBounds();
        // The scaling is per axis. For example, (0.5, 1) keeps rays halfway out horizontally but
        // at the full vertical edge.
        bounds.size *= lightRayExcentricity;
        var randomEdgePosition = RandomUtils.RandomEdgePosition(bounds);
        var vector = randomEdgePosition - (Vector2) bounds.center;
        lightRay.Init(randomEdgePosition, vector);
        _lightRays.Add(lightRay);
      }
    }
  }

  private Vector2 GetRandomPosition() {
    return RandomUtils.RandomPosition(_colliders[Random.Range(0, _colliders.Length)].bounds);
  }
}
