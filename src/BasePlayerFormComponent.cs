using UnityEngine;

/// <summary>
/// Common stuff that player movement components will need.
/// </summary>
public abstract class BasePlayerFormComponent : Preloadable
{
	protected AudioManager _audioManager;

	// Maintain a protected copy of the form and entity for convenience
	protected PlayerForm _form;
	protected PlayerEntity _entity;
	protected Animator _animator;

	protected override void Initialize()
	{
		base.Initialize();
		_audioManager = Managers.Audio;
		// Form is initialised first so its player entity and animator are available here.
		_form = GetComponentInParent<PlayerForm>();
		_form.EnsureInitialized();
		_entity = _form.GetPlayerEntity();
		_animator = _form.GetComponent<Animator>();
	}
}
