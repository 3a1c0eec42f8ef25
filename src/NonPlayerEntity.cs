/*
 * Stores health for non-player actors: OnPop refills health to the max, which the debug manager
 * may override, and AddMaxHealth raises the max and current health together.
 */
using UnityEngine;

public abstract class NonPlayerEntity : ActorEntity {
    [Tooltip("Maximum health of this entity.")]
    public int maxHealth = 50;
    
    protected ObjectiveManager _objectiveManager;
    
    private int _health;
    
	// Use this for one-time initialization.
    protected override void Initialize() {
        base.Initialize();
        _objectiveManager = Managers.Objective;
    }
    
    public override void OnPop(bool isNew) {
        base.OnPop(isNew);

        int startingHealth = GetMaxHealth();
        startingHealth = Managers.Debug.OverrideStartingHealth(startingHealth, this);
        
        SetHealth(startingHealth);
    }
    
    public override void SetHealth(int health) {
        _health = health;
    }
    
    public override int GetHealth() {
        return _health;
    }
    
    public override int GetMaxHealth() {
        return maxHealth;
    }
    
    public override void AddMaxHealth(int extraHealth) {
        maxHealth += extraHealth;
        // Current health rises by the same amount, so 30/50 plus 20 becomes 50/70.
        SetHealth(GetHealth() + extraHealth);
    }
}
