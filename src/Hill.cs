using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hill formed by various slices that can be slided down when entered from the tops.
/// </summary>
public class Hill : Spawnable, IPlatform
{
    private const string SlicesTag = "Hill Slices";

    /// <summary>
    /// Sprite of the top hill slice.
    /// </summary>
    [Tooltip("Sprite of the top hill slice.")]
    public Sprite topSprite;

    /// <summary>
    /// Sprite of the middle hill slices.
    /// </summary>
    [Tooltip("Sprite of the middle hill slices.")]
    public Sprite midSprite;

    /// <summary>
    /// Sprite of the bottom hill slice.
    /// </summary>
    [Tooltip("Sprite of the bottom hill slice.")]
    public Sprite bottomSprite;

    /// <summary>
    /// Underground sprite of the top hill slice.
    /// </summary>
    [Tooltip("Underground sprite of the top hill slice.")]
    public Sprite topUndergroundSprite;

    /// <summary>
    /// Underground sprite of the middle hill slices.
    /// </summary>
    [Tooltip("Underground sprite of the middle hill slices.")]
    public Sprite midUndergroundSprite;

    /// <summary>
    /// Underground sprite of the bottom hill slice.
    /// </summary>
    [Tooltip("Underground sprite of the bottom hill slice.")]
    public Sprite bottomUndergroundSprite;

    /// <summary>
    /// Prefab of the summit hill slice.
    /// </summary>
    [Tooltip("Prefab of the summit hill slice.")]
    public HillSlice topSlicePrefab;

    /// <summary>
    /// Prefab of the intermediate hill slice.
    /// </summary>
    [Tooltip("Prefab of the intermediate hill slice.")]
    public HillSlice midSlicePrefab;

    /// <summary>
    /// Prefab of the bottom hill slice.
    /// </summary>
    [Tooltip("Prefab of the bottom hill slice.")]
    public HillSlice bottomSlicePrefab;

    /// <summary>
    /// Minimum number of total hill slices.
    /// </summary>
    [Tooltip("Minimum number of total hill slices.")]
    public int minSlices;

    /// <summary>
    /// Maximum number of total hill slices.
    /// </summary>
    [Tooltip("Maximum number of total hill slices.")]
    public int maxSlices;

    /// <summary>
    /// Minimum width of the top slice.
    /// </summary>
    [Tooltip("Minimum width of the top slice.")]
    public float minTopWidth;

    /// <summary>
    /// Maximum width of the top slice.
    /// </summary>
    [Tooltip("Maximum width of the top slice.")]
    public float maxTopWidth;

    /// <summary>
    /// Slices height, i.e. vertical distance between slices.
    /// </summary>
    [Tooltip("Slices height, i.e. vertical distance between slices.")]
    public float sliceDistance;

    /// <summary>
    /// Clamp hill top width to multiples of this number.
    /// </summary>
    [Tooltip("Clamp hill top width to multiples of this number.")]
    public float widthStep;

    /// <summary>
    /// The hill 'widens' by this much each slice, i.e. width difference between consecutive slices.
    /// </summary>
    [Tooltip("The hill 'widens' by this much each slice, i.e. width difference between consecutive slices.")]
    public float widthPerSlice;

    private Vector3 _sliceOffset = Vector3.zero;
    private List<HillSlice> _slices = new List<HillSlice>();

    private float _topWidth;
    private float _width;

    // Empty bounds
    private Bounds _emptyBounds;

    /// <summary>
    /// Left empty: a hill has no collider of its own. The slices carry the colliders and GetBounds
    /// returns empty bounds.
    /// </summary>
    protected override void InitializeBounds()
    {
    }

    protected override void Initialize()
    {
        base.Initialize();

        _topWidth = RandomUtils.Range(minTopWidth, maxTopWidth);
        // Example: with a width of 7.3 and a step of 2, it rounds to a multiple of 2.
        _topWidth = _topWidth.RoundToStep(widthStep);

        // Draws the slice count so it does not repeat the previous hill's count.
        int slices = RandomUtils.RangeNoRepeat(SlicesTag, minSlices, maxSlices);
        _sliceOffset = Vector3.zero;
        // Bottom width: top width plus a widening per slice below the top. AddSlice narrows by
        // widthPerSlice after each slice, bottom first.
        _width = _topWidth + Mathf.Max(slices - 1, 1) * widthPerSlice;
        AddSlice(bottomSlicePrefab, bottomSprite, bottomUndergroundSprite);
        // Bottom and top make two of the slices, so slices minus 2 middle slices fill the rest. A
        // count under 2 still adds both ends.
        for (int i = 0; i < slices - 2; i++)
        {
            AddSlice(midSlicePrefab, midSprite, midUndergroundSprite);
        }
        AddSlice(topSlicePrefab, topSprite, topUndergroundSprite);

        float height = slices * sliceDistance;

        Managers.SceneComponents.RegisterHillHeight(height);
    }

    private void AddSlice(HillSlice slicePrefab, Sprite sprite, Sprite undergroundSprite)
    {
        HillSlice slice = _pool.PopFromPool<HillSlice>(slicePrefab, transform);

        slice.sprite.sprite = sprite;
        slice.undergroundSprite.sprite = undergroundSprite;
        // Slices stack upward from the hill origin, one sliceDistance apart.
        slice.transform.position = transform.position + _sliceOffset;
        _sliceOffset += Vector3.up * sliceDistance;
        slice.SetSize(new Vector2(_width, sliceDistance));
        _width -= widthPerSlice;

        _slices.Add(slice);
    }

    public PlatformType GetPlatformType()
    {
        return PlatformType.Terrain;
    }

    public override Bounds GetBounds()
    {
        return _emptyBounds;
    }

    public void SetSortingOrder(int sortingOrder)
    {
        for (int i = 0; i < _slices.Count; i++)
        {
            _slices[i].SetSortingOrder(sortingOrder);
        }
    }

    /// <summary>
    /// Gets whether the x is in the summit of the hill.
    /// </summary>
    public bool IsOnTop(float x)
    {
        // Inclusive-range test against the top width centred on the hill's x.
        return x.Between(transform.position.x - _topWidth / 2, transform.position.x + _topWidth / 2);
    }

    public override AttachableEnum GetAttachableType()
    {
        return AttachableEnum.Ground;
    }
}
