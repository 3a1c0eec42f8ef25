using UnityEngine;

/// <summary>
/// Class to allow fine-tuning health values to be controlled at the component level.
/// </summary>
public class DifficultyDependentHealth : SafeBehaviour {
	public DiffInt health;

	private IEntity _entity;

	protected override void Initialize() {
		base.Initialize();
		_entity = GetComponent<IEntity>();
		// Adds to max health once, at initialization, from the difficulty-dependent value.
		_entity.AddMaxHealth(health);
	}
}
