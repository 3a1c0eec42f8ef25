/*
 * Draws a shadow under a caster. It box-casts downward, clips the caster's horizontal span against
 * each hit surface's extent, and turns the overlapping parts into snippets, which are then merged
 * and handed to pooled renderers. SetCaster must supply a caster first. After that, a coroutine
 * started in OnEnable calls UpdateShadow at the end of a frame whenever the caster's x position or
 * x scale changes, and otherwise at least every MaximumShadowUpdateInterval. Intervals and
 * snippets are recycled through two pools. _unprocessedIntervals holds the x-ranges still
 * uncovered, and the leftovers gathered in _processedIntervals replace it after each surface.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActorShadow : PoolObject
{
	/// <summary>
	/// Snippets and intervals are recycled here instead of being allocated on every update;
	/// CreateInterval deals with the case where the snippet pool runs empty.
	/// </summary>
	private SimplePool<ShadowSnippet> _snippetPool = new SimplePool<ShadowSnippet>(MaxSnippets);
	private SimplePool<Interval> _intervalPool = new SimplePool<Interval>(MaxSnippets);
	private List<Interval> _unprocessedIntervals = new List<Interval>();
	private List<Interval> _processedIntervals = new List<Interval>();
	private List<ShadowSnippet> _castSnippets = new List<ShadowSnippet>();
	private List<ShadowSnippetRenderer> _snippetRenderers = new List<ShadowSnippetRenderer>();

	private const float ShadowPadding = 1f;
	private const float DiscardSnippetsSmallerThan = 0.6f;
	private const float GrowSnippetsSmallerThan = 1f;
	private const int MaxRaycastHits = 5;
	private const float MaxShadowDistance = 30f;
	private const float MaxSubShadowSize = 1f;
	private const float SnippetMergeLimit = 0.1f;

	private const int MaxSnippets = 100;
	private const float MaximumShadowUpdateInterval = 0.1f;

	public ShadowSnippetRenderer snippetRendererPrefab;

	private ShadowCaster _caster;
	private bool _alignToHills;
	private LayerMask _surfaceLayerMask;

	private RaycastHit2D[] _raycastHits;
	private float _currentY;

	private Interval.CreateIntervalDelegate _createIntervalDelegate;
	
	protected override void Preload(PoolManager pool, int instances = -1)
	{
		base.Preload(pool, instances);

		snippetRendererPrefab.EnsurePreloaded(pool, instances * MaxRaycastHits);
	}

	protected override void Initialize()
	{
		base.Initialize();

		_surfaceLayerMask = Managers.Layer.shadowSurfaceLayerMask;
		_raycastHits = new RaycastHit2D[MaxRaycastHits];
		// Cached once, so passing it to Interval.Intersect for every interval doesn't allocate a
		// new delegate on each call.
		_createIntervalDelegate = CreateInterval;
	}

	private void OnEnable()
	{
		StartCoroutine(ShadowCoroutine());
	}

	private IEnumerator ShadowCoroutine()
	{
		WaitForEndOfFrame wait = new WaitForEndOfFrame();
		// Sentinel values that no real position matches, so the first frame that has a caster
		// always updates.
		float lastCasterX = int.MaxValue;
		float lastCasterXScale = int.MaxValue;
		float nextFullUpdate = 0f;

		while (enabled)
		{
			//	We only update the shadow every so often if nothing has
			// changed, or always if the caster has changed position (character transitions)
			if (!ObjectUtils.IsNull(_caster))
			{
				float casterX = _caster.GetPosition().x;
				float casterXScale = _caster.transform.lossyScale.x;
				
				// For example, a caster standing still is updated about every 0.1 s, while any
				// change in its x position or x scale updates on that same frame.
				if (Time.time >= nextFullUpdate || casterX != lastCasterX || casterXScale != lastCasterXScale)
				{
					UpdateShadow();
					nextFullUpdate = Time.time + MaximumShadowUpdateInterval;
					lastCasterX = casterX;
					lastCasterXScale = casterXScale;
				}
			}

			yield return wait;
		}
	}
	
	public void UpdateShadow()
	{
		ProcessSurfaces();
		MergeSnippets();
		RenderSnippets();
	}

	/*
	 *	Cache parameters
	 */
	public void SetCaster(ShadowCaster caster, bool alignToHills)
	{
		_caster = caster;
		_alignToHills = alignToHills;
	}

	/* 
	 * Search for surfaces below the shadow caster, cut them off to fit inside the boundaries of the shadow caster
	 * (via IntersectionProcessing) and create snippets to be rendered.
	 */
	private void ProcessSurfaces()
	{
		// Everything from the previous pass goes back to the pools first, so each update starts
		// from empty lists.
		_intervalPool.EnqueueAllAndClear(_unprocessedIntervals);
		_intervalPool.EnqueueAllAndClear(_processedIntervals);
		_snippetPool.EnqueueAllAndClear(_castSnippets);
		
		if (!ObjectUtils.IsNull(_caster))
		{
			Bounds casterBounds = _caster.GetBounds();
			// Widens the box by ShadowPadding in total, which is half on each side.
			casterBounds.Expand(Vector3.right * ShadowPadding);
			float casterWidth = casterBounds.max.x - casterBounds.min.x;
			
			if (_alignToHills)
			{
				// On hills the box is split into strips no wider than MaxSubShadowSize. A 3.4-wide
				// box gives 3 strips of about 1.13, and a 0.8-wide box still gives one strip of
				// 0.8.
				int divisions = (int) (casterWidth/MaxSubShadowSize);
				divisions = Mathf.Max(divisions, 1);
				float divSize = casterWidth/divisions;
				float minX = casterBounds.min.x;
				
				for (int i = 0; i < divisions; i++)
				{
					ProcessSurfaces(minX, minX + divSize, casterBounds.center.y, casterBounds.size.y);
					minX += divSize;
				}
			}
			else
			{
				ProcessSurfaces(casterBounds.min.x, casterBounds.max.x, casterBounds.center.y, casterBounds.size.y);
			}
		}
	}

	private void ProcessSurfaces(float minX, float maxX, float centerY, float sizeY)
	{
		int hits = Physics2D.BoxCastNonAlloc(new Vector2((minX + maxX)/2f, centerY), new Vector2(maxX - minX, sizeY), 0f, Vector2.down, _raycastHits, MaxShadowDistance, _surfaceLayerMask);
		_unprocessedIntervals.Add(_intervalPool.Dequeue());
		_unprocessedIntervals[_unprocessedIntervals.Count - 1].Initialize(minX, maxX);

		// Stops early once no uncovered range is left, so surfaces that come later in the hit list
		// get no shadow under an already covered range.
		for (int i = 0; i < hits && _unprocessedIntervals.Count > 0; i++)
		{
			// Surfaces that can't receive shadows are skipped, which leaves their range uncovered
			// for surfaces later in the hit list.
			if (_raycastHits[i].collider.gameObject.GetPlatformType().CanReceiveShadows())
			{
				ProcessSurface(_raycastHits[i]);
			}
		}
	}
	
	private void ProcessSurface(RaycastHit2D surface)
	{
		// CreateInterval, called back during Intersect, reads this value as the height of any new
		// snippets.
		_currentY = surface.point.y;
		
		Interval surfaceInterval = _intervalPool.Dequeue();
		surfaceInterval.Initialize(surface.collider.bounds, false);

		while (_unprocessedIntervals.Count > 0)
		{
			Interval byInterval = _unprocessedIntervals[0];
			_unprocessedIntervals.RemoveAt(0);
			
			// Intersect reports pieces through CreateInterval: overlapping pieces become snippets,
			// and the rest are added to _processedIntervals.
			byInterval.Intersect(surfaceInterval, _createIntervalDelegate, ShadowPadding, surface.normal);
			_intervalPool.Enqueue(byInterval);
		}
		
		_intervalPool.Enqueue(surfaceInterval);
		// The leftovers become the uncovered list for the next surface, and the emptied list
		// collects that surface's leftovers.
		ObjectUtils.Swap(ref _unprocessedIntervals, ref _processedIntervals);
	}

	private void CreateInterval(float min, float max, bool intersection, Vector2 normal)
	{
		// Overlaps no wider than DiscardSnippetsSmallerThan are dropped entirely: they create no
		// snippet and aren't kept as uncovered either.
		if (intersection && max - min > DiscardSnippetsSmallerThan)
		{
			// When the pool is empty, a merge runs first, since merging returns the absorbed
			// snippets to the pool.
			if (_snippetPool.IsEmpty())
			{
				MergeSnippets();
			}
			
			// If merging freed nothing, the whole snippet list is logged and this piece gets no
			// snippet.
			if (_snippetPool.IsEmpty())
			{
				string msg = "Not enough snippets to correctly render shadow of " + _caster.name + "\nCurrent snippets:";

				for (int i = 0; i < _castSnippets.Count; i++)
				{
					msg += "\n" + _castSnippets[i];
				}
				
				Log.Err(msg);
				return;
			}
			
			ShadowSnippet snippet = _snippetPool.Dequeue();
			
			snippet.maxY = _currentY;
			snippet.minX = min;
			snippet.maxX = max;
			snippet.normal = normal;
			
			_castSnippets.Add(snippet);
		}
		else if (!intersection)
		{
			// Pieces that don't overlap stay uncovered and are tried against the next surface.
			Interval interval = _intervalPool.Dequeue();
			interval.min = min;
			interval.max = max;
			_processedIntervals.Add(interval);
		}
	}

	/* 
	 * Merges nearby shadow snippets
	 */
	private void MergeSnippets()
	{
		// Tries every pair in both orders, walking down from the end of the list. After a merge of
		// i with j, the reverse check for that pair is skipped.
		for (int i = _castSnippets.Count - 2; i >= 0; i--)
		{
			for (int j = _castSnippets.Count - 1; j >= i + 1; j--)
			{
				if (CanMerge(_castSnippets[i], _castSnippets[j]))
				{
					MergeSnippets(i, j);
					continue;
				}
				
				if (CanMerge(_castSnippets[j], _castSnippets[i]))
				{
					MergeSnippets(j, i);
				}
			}
		}
	}

	private bool CanMerge(ShadowSnippet a, ShadowSnippet b)
	{
		// b can follow a only if b starts within SnippetMergeLimit of where a ends and both
		// normals match within that limit on each component.
		bool merge = NearlySame(a.normal.x, b.normal.x) && NearlySame(a.normal.y, b.normal.y) && NearlySame(a.maxX, b.minX);

		if (merge)
		{
			if (_alignToHills)
			{
				// On hills the heights must also connect. For a normal leaning left, a's top must
				// meet b's lower end; otherwise b's top must meet a's lower end. Flat shadows need
				// exactly equal tops.
				merge = a.normal.x < 0 ? NearlySame(a.maxY, b.GetMinY()) : NearlySame(b.maxY, a.GetMinY());
			}
			else
			{
				merge = a.maxY == b.maxY;
			}
		}

		return merge;
	}

	private bool NearlySame(float a, float b)
	{
		return Mathf.Abs(a - b) < SnippetMergeLimit;
	}

	private void MergeSnippets(int i, int j)
	{
		// For example, a over [2,3] at height 1 and b over [3.05,4] at height 1.2 become one
		// snippet over [2,4] at height 1.2, and b goes back to the pool.
		_castSnippets[i].maxY = Mathf.Max(_castSnippets[i].maxY, _castSnippets[j].maxY);
		_castSnippets[i].maxX = _castSnippets[j].maxX;
		
		_snippetPool.Enqueue(_castSnippets[j]);
		_castSnippets.RemoveAt(j);
	}

	/*
	 *	Renders the snippets in the screen
	 */
	private void RenderSnippets()
	{
		// Renderers are popped from the pool under this transform, or removed from the end, until
		// there is one per snippet. Each renderer then draws the snippet at its own index.
		while (_snippetRenderers.Count < _castSnippets.Count)
		{
			_snippetRenderers.Add(_pool.PopFromPool(snippetRendererPrefab, transform, true, true));
		}
		while (_snippetRenderers.Count > _castSnippets.Count)
		{
			_snippetRenderers[_snippetRenderers.Count - 1].Remove(RemoveReasonEnum.Reinitialization);
			_snippetRenderers.RemoveAt(_snippetRenderers.Count - 1);
		}

		for (int i = 0; i < _castSnippets.Count; i++)
		{
			_snippetRenderers[i].RenderSnippet(_castSnippets[i], _alignToHills); 
		}
	}
}
