/*
 * Map sprite for an actor that moves in steps: it tweens between a stored origin and destination,
 * handles its move sound, owns an awareness indicator, and supplies icon data to the objectives
 * indicator. InitMovement must run before MovementFrame, which maps a 0 to 1 time onto that step.
 * EndMovement stops a looping sound that InitMovement started. Facing and visibility changes are
 * passed on to the indicator so it mirrors and hides with the actor.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapActorSprite : MapSprite, IBounded, IComponent
{
	[Tooltip("Icon sprite representation of this map actor, specifically for the objectives' indicator.")]
	public Sprite icon;
	[Tooltip("Order of the objective icon of this map actor.\nGuidelines:\n- Buldings: 1000 - 2000\n- Bosses: 2000 - 3000\n- Land enemies: 3000 - 4000\n- Sea enemies: 4000 - 5000\n- Air enemies: 5000 - 6000\n- Convoy enemies: 5000 - 6000\nDistance elements within a category in multiples of 10.")]
	public int iconOrder;
	public AudioClip moveSound;
	public bool loopMoveSound;
	
	private AudioManager _audioManager;
	private LayerManager _layerManager;

	private Animator _animator;
	private Material _palette;
	private List<Hint> _hints = new List<Hint>();

	private MapAwarenessIndicator _awarenessIndicator;
	private Vector2 _currentStepOrigin, _currentStepDestination;
	private bool _playingMoveSound;
	private Bounds _bounds;

	protected override void Initialize () {
		base.Initialize();
		// Cache
		_audioManager = Managers.Audio;
		_layerManager = Managers.Layer;
		_animator = GetComponent<Animator>(false);
		
		// The first child SpriteRenderer's material becomes the icon palette; without one,
		// GetIconPalette returns null.
		SpriteRenderer r = GetComponentInChildren<SpriteRenderer>(false);
		if (r != null) { _palette = r.material; }

		// The size is taken once from _renderer, and GetBounds re-centres the bounds on the
		// current position at each call.
		_bounds = new Bounds(Vector2.zero, _renderer.size);

		// The indicator is created as a child only here, so SetAwareness depends on Initialize
		// having run.
		_awarenessIndicator = Instantiate(Managers.MapScene.mapRenderer.awarenessIndicatorPrefab, transform);
	}

	public void InitMovement (Vector2 destination) {
		_currentStepOrigin = transform.position;
		_currentStepDestination = destination;
		// Faces right only for a step to a strictly larger x, so a purely vertical step sets
		// facing left.
		SetFacingRight(_currentStepOrigin.x < _currentStepDestination.x);

		// The sound starts only when the actor is visible. The flag is set only for looping clips,
		// since only those need stopping in EndMovement.
		if (moveSound != null && _visibility.Equals(MapVisibilityEnum.Visible)) {
			_audioManager.Play(moveSound, gameObject, loopMoveSound, false, 1, true, false, false, true);
			_playingMoveSound = loopMoveSound;
		}
	}

	public void EndMovement () {
		if (_playingMoveSound) {
			_audioManager.Stop(moveSound, gameObject);
			_playingMoveSound = false;
		}
	}

	public void SetAwareness (AwarenessEnum awareness) {
		_awarenessIndicator.SetAwareness(awareness);
	}

	public void MovementFrame (float time) {
		// A time of 0 gives the origin and 1 the destination; Vector2.Lerp clamps values outside
		// that range.
		SetPosition(Vector2.Lerp(_currentStepOrigin, _currentStepDestination, time));
	}

	public Bounds GetBounds () {
		_bounds.center = transform.position;
		return _bounds;
	}

	public override void Remove (RemoveReasonEnum reason) {
		base.Remove(reason);
		for (int i = 0; i < _hints.Count; i++) {
			_hints[i].Remove(reason);
		}
		_hints.Clear();
	}

	// Objective info
	public bool IsObjective() { return false; }
	public bool IsBoss() { return false; }
	public string GetDisplayName() { return null; }
	public int GetMaxHealth() { return 0; }
	public Sprite GetIcon() { return this.icon; }
	public Material GetIconPalette() { return this._palette; }
	public int GetIconOrder() { return this.iconOrder; }

	public void Animate (string trigger) {
		if (_animator != null) {
			_animator.SetTrigger(trigger);
		}
	}

	public void SetAirborne (bool airborne) {
		if (airborne) {
			// Going airborne switches to the map's airborne sorting layer, and landing restores
			// sorting through ResetSorting.
			_renderer.sortingLayerName = _layerManager.mapAirborneSortingLayer;
		} else {
			ResetSorting();
		}
	}

	#region Overrides

	public override bool SetFacingRight (bool facingRight, bool immediate=false) {
		bool changed = base.SetFacingRight(facingRight, immediate);
		// The indicator is flipped only when the facing actually changed and after Initialize has
		// created it.
		if (changed && _awarenessIndicator != null) {
			_awarenessIndicator.transform.localScale = facingRight ? Vector3.one : new Vector3(-1,1,1);
		}
		return changed;
	}

	public override void SetVisibility (MapVisibilityEnum visibility) {
		base.SetVisibility(visibility);
		if (_awarenessIndicator != null) { _awarenessIndicator.SetVisibility(visibility); }
	}
	#endregion
}
