/*
 * A pickup that flies from its spawn point to the matching counter or bar in one player's UI and
 * applies its reward on arrival. Spawn stores the pickup type and owning player before the base
 * travel starts. GetMeterPosition and AddToMeter then switch on that type to pick the destination
 * and the effect. Callers must set the public charge, ammo and module fields for the types that
 * read them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPickupTraveler : BasePickupTraveler
{
	private static readonly FloatConverter DistanceToPickupSpeed_Normal = new FloatConverter
		(
			2f, 10f,
			10f, 60f
		);

	/// <summary>
	/// Victory play uses this separate distance-to-speed mapping; GetPickupSpeed picks one of the
	/// two on every call.
	/// </summary>
	private static readonly FloatConverter DistanceToPickupSpeed_Victory = new FloatConverter
		(
			4f, 30f,
			30f, 120f
		);

	/// <summary>
	/// Payload read only by some pickup types: charge by Ultimate, ModuleCharge and EjectCharge;
	/// ammoType by both ammo types; formIndex and moduleIndex by ModuleCharge.
	/// </summary>
	[HideInInspector]
	public float charge;
	[HideInInspector]
	public int ammoType;
	[HideInInspector]
	public int formIndex;
	[HideInInspector]
	public int moduleIndex;

	private CanvasManager _canvasManager;
	private Image _image;
	private Animator _animator;
	private BasePlayer _player;
	private PickupType _pickupType;

	protected override void Initialize()
	{
		base.Initialize();
		_canvasManager = Managers.Canvas;
		_animator = GetComponent<Animator>();
		_image = GetComponent<Image>();
	}

	public void Spawn(PickupType pickupType, BasePlayer player, Vector2 origin)
	{
		_pickupType = pickupType;
		_player = player;
		Spawn(origin);
	}

	public void SetSprite(Sprite sprite = null, float alpha = 1f)
	{
		// _renderer is inherited from the base traveler. Alpha is applied through the Image
		// colour, and calling with no arguments clears the sprite at full opacity.
		_renderer.sprite = sprite;
		Color color = _image.color;
		color.a = alpha;
		_image.color = color;
	}

	public void SetAnimationController(RuntimeAnimatorController animatorController)
	{
		_animator.runtimeAnimatorController = animatorController;
	}

	protected override IEnumerator LifetimeCoroutine()
	{
		// The image stays hidden until the end of the first frame, is then sized to its sprite,
		// and only after that does the base travel run.
		_image.enabled = false;
		yield return new WaitForEndOfFrame();
		_image.enabled = true;
		_image.SetNativeSize();

		yield return base.LifetimeCoroutine();
	}

	protected override void AddToMeter()
	{
		// The reward is dropped if the player is no longer active when the pickup arrives.
		if (!_player.IsActive())
		{
			return;
		}

		// Pickup types not listed here arrive with no effect.
		switch (_pickupType)
		{
			case PickupType.SmallScrap:
				_sceneManager.AddScrap(CurrencyConstants.SmallScrapPickupValue);
				break;

			case PickupType.LargeScrap:
				_sceneManager.AddScrap(CurrencyConstants.LargeScrapPickupValue);
				break;

			case PickupType.Health:
				_player.RestoreHealth(DamageConstants.HealthPerHeart);
				break;

			case PickupType.SmallAmmo:
			case PickupType.LargeAmmo:
				_player.GetAttackLimiter().ReloadPickup(_pickupType, ammoType);
				break;

			case PickupType.Core:
				_sceneManager.AddCores(1);
				break;

			case PickupType.Ultimate:
				_player.AddUltimateCharge(charge);
				break;

			case PickupType.ModuleCharge:
				_player.AddModuleCharge(formIndex, moduleIndex, charge);
				break;

			case PickupType.EjectCharge:
				_player.AddEjectCharge(charge);
				break;
		}
	}

	public override Vector2 GetMeterPosition()
	{
		switch (_pickupType)
		{
			case PickupType.SmallScrap:
			case PickupType.LargeScrap:
				return _canvasManager.GetScrapCounterPosition();

			case PickupType.Core:
				return _canvasManager.GetCoreCounterPosition();

			case PickupType.Health:
				return _player.GetHealthBarTipPosition();

			case PickupType.SmallAmmo:
			case PickupType.LargeAmmo:
				return _player.GetAmmoCounterPosition(ammoType);

			case PickupType.Ultimate:
				return _player.GetUltimateBarTipPosition();

			case PickupType.ModuleCharge:
				return _player.GetModuleDisplayPosition(formIndex, moduleIndex);

			case PickupType.EjectCharge:
				return _player.GetEjectDisplayPosition();
		}

		// For an unlisted type, an error is logged and the pickup targets its own position.
		Log.Err("Meter position not specified for pickup of type " + _pickupType);
		return transform.position;
	}

	public override float GetPickupSpeed(float distanceToMeter)
	{
		return (_sceneManager.GetPlayState() == PlayStateEnum.Victory
			? DistanceToPickupSpeed_Victory
			: DistanceToPickupSpeed_Normal).Convert(distanceToMeter);
	}
}
