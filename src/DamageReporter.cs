/*
 * A debug helper that adds up the damage an actor takes and shows the total as a single floating
 * number once the hits stop. Initialize registers it as a damage adjuster on the ActorEntity. Each
 * incoming hit adds to the running sum and restarts a two-second coroutine, so the number appears
 * only after no hit has arrived for that long, and the sum then resets. The adjust and outgoing
 * hooks are empty.
 */
using System.Collections;
using UnityEngine;

public class DamageReporter : SafeBehaviour, IDamageAdjuster
{
    private const float ShowTotalDamageDelay = 2;

    private EffectsManager _effectsManager;
    private WorldCanvas _worldCanvas;
    private int _accumulatedDamage;
    private Coroutine _showDamage;

    protected override void Initialize()
    {
        base.Initialize();

        _effectsManager = Managers.Effects;
        _worldCanvas = Managers.WorldCanvas;

        // Requires an ActorEntity on the same GameObject.
        GetComponent<ActorEntity>().RegisterDamageAdjuster(this);
    }

    public void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true)
    {
        Log.Debug(name + " received " + result.uncappedDamageAmount + " damage from " + source.GetGameObject().name);

        // The uncapped amount is used, so damage beyond what the actor could lose is still
        // counted.
        _accumulatedDamage += result.uncappedDamageAmount;

        // Restarting the wait means that hits at 0 s and 1.5 s produce one number, showing their
        // sum, at 3.5 s.
        if (_showDamage != null)
        {
            StopCoroutine(_showDamage);
        }

        _showDamage = StartCoroutine(ShowDamageCoroutine());
    }

    private IEnumerator ShowDamageCoroutine()
    {
        yield return new WaitForSeconds(ShowTotalDamageDelay);

        Log.Debug(name + " received total damage " + _accumulatedDamage);

        Managers.Pool.PopFromPool<DamageNumber>(Managers.Effects.damageNumberPrefab, Managers.WorldCanvas.transform).PopOut(_accumulatedDamage, GetPosition(), Colors.LightOrange);
        // Reset only after the number is shown, so the next burst of hits starts from zero.
        _accumulatedDamage = 0;
        _showDamage = null;
    }

    public void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly)
    {
    }

    public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target)
    {
    }

    public void OnOutgoingDamage(DamageResult result, IDamageable target)
    {
    }
}
