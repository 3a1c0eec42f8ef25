/*
 * Base class for static structures. InitializeBounds builds a StructureDimensions from the
 * renderer and collider, taking the size from a BaseBounder when one is present. Initialize
 * applies those dimensions, so it depends on InitializeBounds having run first. For climbable
 * structures it also pops left and right edges and an optional top from the pool, and it swaps in
 * a palette for the current world. While enabled, the structure is registered with the structure
 * manager. RecalculateOcclusion feeds every occluder that is in front into each registered
 * occludable, such as the edges. The structure itself is always immune to damage.
 */
using UnityEngine;

public abstract class BaseStructure : BoundedSpawnable, IOccluder
{
    // Optional.
    [Tooltip("Material this building is made of.")]
    public StructureMaterial structureMaterial;
    [Tooltip("Difference between the renderer size and the collider size.")]
    public Vector2 colliderPadding = Vector2.zero;
	[Tooltip("The structure's top (e.g. flat platform)")]
	public StructureTop topPrefab;
    [Tooltip("Is this structure climbable?")]
    public bool isClimbable = true;
    [Tooltip("Does this structure occlude other structure's climbable edges?")]
    public bool occludeEdges = true;
    [Tooltip("Does this structure occlude other structure's weak points?")]
    public bool occludeWeakPoints = true;
    [Tooltip("Can the top platform of this structure have actor shadows cast on it?")]
    public bool receiveShadows = false;

    protected BoxCollider2D _collider;
    protected StructureManager _structureManager;

    /// <summary>
    /// When present, its bounds size replaces the renderer-derived size in InitializeBounds.
    /// </summary>
    private BaseBounder _bounder;
    private StructureDimensions _dimensions;
    protected Material _debrisMaterial;

    /// <summary>
    /// Holds the edges and anything else registered. Each entry gets its z aligned to this renderer
    /// on registration and again on every SetZ.
    /// </summary>
    private readonly System.Collections.Generic.List<IOccludable> _occludables = new System.Collections.Generic.List<IOccludable>();

    public abstract void ReduceHealth(int damage, IDamageSource source);

    #region Initialization

    protected override void InitializeBounds()
    {
        base.InitializeBounds();
        
        _collider = GetComponent<BoxCollider2D>();
        _bounder = GetComponent<BaseBounder>(false);

        _dimensions = new StructureDimensions(_renderer, _collider, colliderPadding);

        // Without a bounder, the dimensions are read from the structure's existing renderer and
        // collider.
        if (_bounder != null)
            _dimensions.InitFromRendererSize(_bounder.GetBounds().size);
        else 
            _dimensions.InitFromStructure();
    }

	protected override void Initialize()
	{
		base.Initialize();

        // Uses _dimensions created in InitializeBounds.
        _dimensions.ApplyToStructure();

		_structureManager = Managers.Structure;

		// Edges and the top exist only on climbable structures. Both edges also become occludables
		// of this structure.
		if (isClimbable)
		{
			CreateEdge(_structureManager.leftEdgePrefab);
			CreateEdge(_structureManager.rightEdgePrefab);
			CreateTop();
		}

		if (structureMaterial != null)
		{
			Material worldPalette = structureMaterial.GetPalette(Managers.GameState.GetCurrentWorld().type);
			if (worldPalette != null)
			{
				_renderer.material = worldPalette;
			}
			// The debris material is derived from whatever material is now on the renderer. If the
			// world has no palette, the prefab's own material is used.
			_debrisMaterial = structureMaterial.GetDebrisMaterial(_renderer.material);
		}
	}

    protected virtual void OnEnable()
    {
        // Relies on _structureManager having been set in Initialize.
        _structureManager.RegisterStructure(this);
    }

    protected virtual void OnDisable()
    {
        _structureManager.UnregisterStructure(this);
    }

    #endregion

    /// <summary>
    /// Overrides any bounder or renderer size with the given one. EnsureBoundsInitialized lets this
    /// run before Initialize.
    /// </summary>
    public void SetSize(Vector2 size)
    {
        EnsureBoundsInitialized();
        _dimensions.InitFromRendererSize(size);
        _dimensions.ApplyToStructure();
    }

    private void CreateTop()
    {
        if (topPrefab != null)
        {
            // The top is parented to this transform and given this structure and its collider.
            _pool.PopFromPool(topPrefab, transform).Initialize(this, _collider);
        }
    }

    private void CreateEdge(StructureEdge prefab)
    {
        StructureEdge edge = _pool.PopFromPool(prefab, transform);
        // Edges sit at the structure's local origin, and the edge itself works out its side.
        edge.transform.localPosition = Vector3.zero;
		edge.SetStructure(this);
        RegisterOccludable(edge);
    }

    #region Occlusion

    public void RegisterOccludable(IOccludable occludable)
    {
        _occludables.Add(occludable);
        occludable.SetZ(_renderer, 0);
    }

    /// <summary>
    /// Runs in three passes: every occludable is reset, then receives each occluder that is in
    /// front of this object, and finally is told the pass is complete.
    /// </summary>
    public virtual void RecalculateOcclusion()
    {
        for (int i = 0; i < _occludables.Count; i++)
        {
            _occludables[i].OcclusionStart();
        }
        System.Collections.Generic.List<IOccluder> occluders = _structureManager.GetOccluders();
        for (int i = 0; i < occluders.Count; i++)
        {
            // Is the occluder in front?
            if (occluders[i].IsInFrontOf(gameObject))
            {
                for (int j = 0; j < _occludables.Count; j++)
                {
                    _occludables[j].AddOccluder(occluders[i]);
                }
            }
        }
        for (int i = 0; i < _occludables.Count; i++)
        {
            _occludables[i].OcclusionEnd();
        }
    }

    public Bounds GetRawOccluderBounds()
    {
        return _collider.bounds;
    }

    public bool ShouldOccludeEdges()
    {
        return occludeEdges;
    }

    public bool ShouldOccludeWeakPoints()
    {
        return occludeWeakPoints;
    }

    public bool IsInFrontOf(GameObject other)
    {
        return gameObject.IsInFrontOf(other);
    }

    #endregion

    #region Bounds

    public override Bounds GetBounds()
    {
        EnsureBoundsInitialized();
        // Computed from the stored dimensions at the current position, so it follows the object
        // when it moves.
        return _dimensions.GetBounds(transform.position);
    }

    /// <summary>
    /// Occludables are always given a zero offset, whatever zOffset this structure receives.
    /// </summary>
    public override void SetZ(Renderer reference, int zOffset)
    {
        base.SetZ(reference, zOffset);

        for (int i = 0; i < _occludables.Count; i++)
        {
            _occludables[i].SetZ(reference, 0);
        }
    }
    #endregion
    #region IHittable Members

    public virtual bool ShouldDisplayClimbHints()
    {
        return true;
    }

    public bool IsDirectlyDamageable()
    {
        return false;
    }

    public TargetTypeEnum GetTargetType()
    {
        return TargetTypeEnum.Other;
    }

    public VulnerabilityStrength GetVulnerability(VulnerabilityType type)
    {
        // Structures are immune to everything. Their edges can be damaged though.
        return VulnerabilityStrength.Immune;
    }

    public float GetAttackStrength(int damage, VulnerabilityType type)
    {
        // Structures can't be attacked (only edges can).
        return 0;
    }

    public virtual void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly)
    {
        
    }

    public virtual void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true)
    {
        
    }

    public bool IsInvulnerable()
    {
        return false;
    }
    
    #endregion

    /// <summary>
    /// Returns a strip of the given width hugging the left or right side, resting on the
    /// structure's bottom. Its height may be changed by the top prefab, and its z size is
    /// int.MaxValue so it spans every depth. For example, bounds centered at x 0 with width 10 and
    /// a strip width of 2 give an offset of 4, so the right strip covers x 3 to 5.
    /// </summary>
    public Bounds GetEdgeBounds(float width, bool right)
    {
        Bounds bounds = GetBounds();
        Vector3 edgeSize = new Vector3(width, bounds.size.y, int.MaxValue);
        edgeSize = topPrefab.AdjustEdgeSize(edgeSize, right);

        float edgeCenterOffsetX = (bounds.size.x - width) / 2f;

        // The center y is the bottom plus half the edge height, so a shortened edge stays anchored
        // at the bottom.
        return new Bounds(
            new Vector3(bounds.center.x + (right ? edgeCenterOffsetX : -edgeCenterOffsetX), 
                        bounds.center.y - bounds.extents.y + edgeSize.y / 2),
            edgeSize);
    }

    public Material GetDebrisMaterial()
    {
        return _debrisMaterial;
    }

    #region ISpawnable Members

    public override AttachableEnum GetAttachableType()
    {
        return AttachableEnum.Structure;
    }

    #endregion
}
