/*
 * Drives the planetary shield sprite that sweeps east across the map. Outside a collapse, each
 * frame tints the shield, speeds its animation and spawns edge electricity more often as
 * MapState's shielded ratio rises. AdvanceShield moves the shield in MapState; if it moved,
 * StartMovement records start and end sprite positions that MovementStepFrame interpolates until
 * EndMovement sets it idle. CollapseCoroutine pushes the shield tile by tile past the east edge,
 * destroying covered enemy stages. It then fades to white, resets the column and disables the
 * shield.
 */
using UnityEngine;
using System.Collections;
using PreferenceEnums;

public class PlanetaryShield : SafeBehaviour {

	/// <summary>
	/// Collapsing halts Update's glow and electricity so the collapse coroutine owns the colours;
	/// Moving only gates MovementStepFrame.
	/// </summary>
	enum ShieldStateEnum {
		Idle, Moving, Collapsing
	}

	private const float MinElectricityIntervalFactor = 0.5f;
	private const float MaxElectricityIntervalFactor = 2f;
	private const float MaxAnimationSpeed = 10f;
	private const float ElectricityAreaWidth = 50f;
	private const float CollapseSpeed = 30;
	private const int ExtraTilesCoveredDuringCollapse = 5;
	private const float PostCollapseWhiteoutDuration = 0.5f;

	[Tooltip("What fraction of a tile does the planetary advance per turn.")]
	public DiffFloat advanceSpeed;
	public SpriteRenderer edgeSprite;
	public SpriteRenderer surfaceSprite;
	public Vector2 shieldSpriteOffset;

	[Header("Glow")]
	public float shieldGlowPeriod = 1f;

	[Tooltip("Lightning that shoots from a destroyed stage towards the shield, making it contract.")]
	public StageToShieldLightning stageToShieldLightningPrefab;

	[Tooltip("Average time between electricity discharges at world start.")]
	public float maxElectricityTime = 3f;

	[Tooltip("Average time between electricity discharges when the planetary shield has nearly covered the world.")]
	public float minElectricityTime = 0.3f;

	[Tooltip("Don't let electricity spawn closer than this from the shield edge.")]
	public float electricityMargin = 10f;

	public AudioClip collapseSound;
	public Color lowCoverageColor;
	public Color highCoverageColor;
	public float lowGlowAlpha;
	public float highGlowAlpha;
	
	[Header("Surface Electricity")]
	public MapShieldElectricity[] electricityPrefabs;
	
	MapState _mapState;
	MapSceneManager _mapScene;
	PoolManager _poolManager;
	TutorialManager _tutorialManager;
	
	Animator _animator;

	ShieldStateEnum _state;
	Vector2 _previousShieldSpritePosition;
	Vector2 _nextShieldSpritePosition;
	/// <summary>
	/// Time.time after which the next electricity burst spawns, starting at zero.
	/// </summary>
	float _nextElectricity;

	protected override void Initialize() {
		base.Initialize();
		_mapState = Managers.MapState;
		_mapScene = Managers.MapScene;
		_poolManager = Managers.Pool;
		_tutorialManager = Managers.Tutorial;
		_animator = GetComponent<Animator>();
		// Preload prefabs.
		for (int s = 0; s < electricityPrefabs.Length; s++) {
			_poolManager.EnsurePreloaded(electricityPrefabs[s]);
		}
		_poolManager.EnsurePreloaded(stageToShieldLightningPrefab);
		
		// Snaps the sprite to the current shield column so later interpolation starts from the
		// right place.
		SetPosition(GetShieldSpritePosition());
	}
	
	void Update () {
		if (_state != ShieldStateEnum.Collapsing) {
			float planetShieldedRatio = _mapState.GetPlanetShieldedRatio();
			float glowNoise = MathUtils.TriangleWave(Time.time, shieldGlowPeriod);
			// Hue moves toward highCoverageColor as coverage grows, while alpha pulses on a
			// triangle wave of period shieldGlowPeriod. The animator runs from 1x speed at no
			// coverage up to 10x at full coverage.
			Color color = Color.Lerp(lowCoverageColor, highCoverageColor, planetShieldedRatio);
			color.a = Mathf.Lerp(lowGlowAlpha, highGlowAlpha, glowNoise);
			SetShieldColor(color);	
			_animator.speed = Mathf.Lerp(1, MaxAnimationSpeed, planetShieldedRatio);
			// Create electricity.
			if (Time.time > _nextElectricity) {
				MapShieldElectricity prefab = GetElectricityPrefab(planetShieldedRatio);
				CreateElectricity(prefab, prefab.electricityHotSpots);
				// The base interval shrinks from maxElectricityTime toward minElectricityTime with
				// coverage and is then scaled randomly between 0.5 and 2 times. With defaults 3
				// and 0.3 at ratio 0.5, the base is 1.65 s, giving about 0.825 to 3.3 s.
				_nextElectricity = Time.time + Mathf.Lerp(maxElectricityTime, minElectricityTime, planetShieldedRatio) * Random.Range(MinElectricityIntervalFactor, MaxElectricityIntervalFactor);
			}
		}
	}

	Color GetShieldColor() {
		return surfaceSprite.material.color;
	}

	void SetShieldColor(Color color) {
		surfaceSprite.material.color = color;
		// Tint the edge.
		color.a = 1;
		edgeSprite.material.color = color;
	}
	
	Bounds GetElectricityBounds () {
		Bounds bounds = edgeSprite.bounds;
		// Builds a strip ElectricityAreaWidth wide just inside the edge sprite's right side, inset
		// by electricityMargin on the right, top and bottom, then clips it to the camera view.
		// E.g. edge max x 200 with margin 10 spans x 140 to 190.
		bounds.min = new Vector2(bounds.max.x - (electricityMargin + ElectricityAreaWidth), bounds.min.y + electricityMargin);
		bounds.max = new Vector2(bounds.max.x - electricityMargin, bounds.max.y - electricityMargin);
		bounds = bounds.Intersection(Managers.Camera.GetCameraBounds());
		return bounds;
	}
	
	void CreateElectricity (MapShieldElectricity prefab, int lightnings) {
		Bounds electricityBounds = GetElectricityBounds();
		for (int l = 0; l < lightnings; l++) {
			Vector2 location = GetElectricityPosition(electricityBounds);
			Vector2 direction = GetElectricityDirection();
			// Each lightning spawns electricityForks instances sharing one point and direction.
			for (int f = 0; f < prefab.electricityForks; f++) {
				MapShieldElectricity electricity = _poolManager.PopFromPool(prefab);
				electricity.SetPosition(location);
				electricity.SetBounds(electricityBounds);
				// Only the first fork of the first lightning passes true as the second argument.
				electricity.Initialize(direction, l == 0 && f == 0);
			}
		}
	}
	
	MapShieldElectricity GetElectricityPrefab (float coverage) {
		// Maps coverage linearly onto the prefab array. With 4 prefabs, coverage 0.6 gives index
		// 2, and coverage 1 gives 4, which is capped to 3.
		int index = (int) (coverage * electricityPrefabs.Length);
		index = index.Cap(0, electricityPrefabs.Length-1);
		return electricityPrefabs[index];
	}
	
	Vector2 GetElectricityPosition (Bounds bounds) {
		return RandomUtils.RandomPosition(bounds);
	}
	Vector2 GetElectricityDirection () {
		return DirectionUtils.AngleToUnaryVector(RandomUtils.Noise(180f, false));
	}
	
	
	public void AdvanceShield(int turns) {
		// Refreshes advanceSpeed before it is multiplied by turns to get the fractional tile
		// advance.
		advanceSpeed.Recalculate();
		// The visual move starts only when MapState reports a positive result for the advance.
		if ( _mapState.AdvanceShield(turns * advanceSpeed) > 0 ) {
			StartMovement();
		}
	}

	private void StartMovement() {	
		_state = ShieldStateEnum.Moving;
		_previousShieldSpritePosition = GetPosition();
		_nextShieldSpritePosition = GetShieldSpritePosition();
		// Check for tutorial conditions
		if (_state == ShieldStateEnum.Moving) {
			// Notifies the tutorial system that the shield has begun moving.
			_tutorialManager.OnTutorialCondition(TutorialType.MapShield);
		}
	}
	
	public void MovementStepFrame (float factor) {
		if (_state == ShieldStateEnum.Moving) {	
			// A factor of 0 gives the old position and 1 the new shield column; nothing happens
			// unless StartMovement set the Moving state.
			SetPosition(Vector2.Lerp(_previousShieldSpritePosition, _nextShieldSpritePosition, factor));
		}
	}
	
	public void EndMovement () {
		_state = ShieldStateEnum.Idle;
	}
	
	Vector2 GetShieldSpritePosition () {
		// Makes sure the cached managers are set before _mapState is read.
		EnsureInitialized();
		// Vertically the sprite sits on the map's middle row; horizontally it follows
		// MapState.shieldX.
		return MapUtils.MapToScenePosition(new Vector2i(_mapState.shieldX, _mapState.mapHeight/2)) + shieldSpriteOffset;
	}
	
	public IEnumerator AnimateStageDestroyedLightningCoroutine (Vector2i stagePosition, int lightningCount) {
		Vector2 origin = MapUtils.MapToScenePosition(stagePosition);
		for (int l = 0; l < lightningCount; l++) {
			Managers.Pool.PopFromPool(stageToShieldLightningPrefab).Shoot(origin);
		}
		// Waits one bolt lifetime so callers can continue after the bolts finish.
		yield return new WaitForSeconds(stageToShieldLightningPrefab.lifeTime);
	}

	public IEnumerator AnimateShieldMovementCoroutine (float mapMovementSpeed) {
		_previousShieldSpritePosition = GetPosition();
		_nextShieldSpritePosition = GetShieldSpritePosition();
		float lerp = 0;
		while (lerp < 1) {	
			SetPosition(Vector2.Lerp(_previousShieldSpritePosition, _nextShieldSpritePosition, lerp));
			yield return new WaitForEndOfFrame();
			// Progress grows by deltaTime times speed; at CollapseSpeed 30 each tile step takes
			// about 1/30 s.
			lerp += Time.deltaTime * mapMovementSpeed;
		}
	}

	public IEnumerator CollapseCoroutine() {
		// Set all stages to destroyed and set map shield to beyond the eastmost boundary.
		_state = ShieldStateEnum.Collapsing;
		Managers.Audio.PlayUI(collapseSound);
		Color firstColor = GetShieldColor();
		Color secondColor = Colors.White;
		secondColor.a = Managers.Preferences.GetFlashIntensity();
		Color thirdColor = Colors.White;
		thirdColor.a = 0;
		edgeSprite.material.color = Colors.White;
		surfaceSprite.material.color = Colors.White;
		_animator.speed = 0;
		// E.g. width 40 and shieldX 25: 15 tiles to the edge plus 5 extra gives 20 steps, carrying
		// the shield past the east boundary.
		int tilesToAdvance = _mapState.mapWidth - _mapState.shieldX;
		tilesToAdvance += ExtraTilesCoveredDuringCollapse;
		for (int i = 0; i < tilesToAdvance; i++) {
			// Destroys stages before stepping, so stages at the current column go first.
			DestroyCoveredStages();
			_mapState.shieldX++;
			// Reaches (n-1)/n rather than 1; the whiteout fade then starts from secondColor
			// itself.
			float factor = (float) i / tilesToAdvance;
			SetShieldColor(Color.Lerp(firstColor, secondColor, factor));
			float planetShieldedRatio = _mapState.GetPlanetShieldedRatio();
			CreateElectricity(GetElectricityPrefab(planetShieldedRatio), 1);
			yield return AnimateShieldMovementCoroutine(CollapseSpeed);
		}
		yield return new WaitForSeconds(PostCollapseWhiteoutDuration);
		// After a pause at full flash, fades from secondColor to transparent white over
		// PostCollapseWhiteoutDuration.
		yield return TimeUtils.TransitionCoroutine_Frame(delegate (float x) {
			SetShieldColor(Color.Lerp(secondColor, thirdColor, x));
		}, PostCollapseWhiteoutDuration);
		_mapState.shieldX = 0;
		_mapScene.EnableShield(false);
	}
	
	void DestroyCoveredStages () {
		for (int s = 0; s < _mapState.stages.Count; s++) {
			MapStage stage = _mapState.stages[s];
			// Targets only live enemy stages at or west of the shield column; null, destroyed and
			// exploding stages are skipped so none explodes twice.
			if (stage != null && stage.type.IsEnemy() && stage.state != StageStateEnum.Destroyed && stage.state != StageStateEnum.Exploding && stage.position.x <= _mapState.shieldX) {
				stage.SetState(StageStateEnum.Destroyed);
				// Runs on the map scene manager so the collapse loop continues without waiting for
				// the explosion.
				_mapScene.StartCoroutine(_mapScene.AnimateStageExplosionCoroutine(stage));
			}
		}
	}
}
