/*
 * Draws a chain of pooled links between two attachable ends, each with an optional offset. Every
 * frame it removes itself if either end or any dependency is inactive. Otherwise, when an end's
 * center has moved, it recomputes spacing and link count, pops missing links, places them from the
 * end toward the start, and hides any extras. The last material set is cached so later links get
 * it too.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chain : PoolObject, IProjectile
{
    public ChainLink linkPrefab;
    public float minLinkDistance = 1;
    public int maxLinks = 50;
    public AudioClip shatterSound;

    private List<PoolObject> _dependencies = new List<PoolObject>();
    private List<ChainLink> _links = new List<ChainLink>();
    private IAttachable _start;
    private IAttachable _end;
    private Vector2 _startPosition;
    private Vector2 _endPosition;
    private Vector2 _startOffset;
    private Vector2 _endOffset;
    private Material _defaultMaterial;
    private Material _currentMaterial;

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        // The shared material of the link prefab is the default used by ResetMaterial.
        _defaultMaterial = linkPrefab.GetComponent<SpriteRenderer>().sharedMaterial;
        linkPrefab.EnsurePreloaded(pool, GameConstants.ExtraLargePreloadAmount);
    }

    public void Connect(IAttachable start, IAttachable end)
    {
        // Offsets are left as they were; use ConnectStart/ConnectEnd to set them.
        _start = start;
        _end = end;
    }

    public void ConnectStart(IAttachable start)
    {
        ConnectStart(start, Vector2.zero);
    }

    public void ConnectEnd(IAttachable end)
    {
        ConnectEnd(end, Vector2.zero);
    }

    public void ConnectStart(IAttachable start, Vector2 offset)
    {
        _start = start;
        _startOffset = offset;
    }

    public void ConnectEnd(IAttachable end, Vector2 offset)
    {
        _end = end;
        _endOffset = offset;
    }

    private void Update()
    {
        bool remove = !_start.IsActive() || !_end.IsActive();
        for (int i = 0; i < _dependencies.Count && !remove; i++)
        {
            if (!_dependencies[i].IsActive())
            {
                remove = true;
            }
        }
        if (remove)
        {
            Remove(RemoveReasonEnum.Dependency);
            return;
        }
        bool needsUpdate = false;
        // Only a moved center triggers a rebuild; offsets are added only when the chain is
        // rebuilt.
        if (_startPosition != _start.GetCenter())
        {
            needsUpdate = true;
            _startPosition = _start.GetCenter();
        }
        if (_endPosition != _end.GetCenter())
        {
            needsUpdate = true;
            _endPosition = _end.GetCenter();
        }
        if (needsUpdate)
        {
            UpdateChain(_startPosition + _startOffset, _endPosition + _endOffset);
        }
    }

    private void UpdateChain(Vector2 startPosition, Vector2 endPosition)
    {
        // Points from the end toward the start.
        Vector2 vec = startPosition - endPosition;
        float distance = vec.magnitude;
        Vector2 unaryVector = vec / distance;
        float d = GetLinkDistance(distance);
        // add missing links
        int numLinks = 0;
        if (d > 0)
        {
            // Truncates, e.g. distance 20 with d=1 gives 20 links, and distance 80 gives d=1.6 and
            // 50 links. Because d ≥ distance/maxLinks, the count never exceeds maxLinks.
            numLinks = (int)(distance / d);
        }
        // Links are only added here, never returned to the pool, so the list keeps the highest
        // count reached and hides the surplus.
        while (_links.Count < numLinks)
        {
            ChainLink link = _pool.PopFromPool(linkPrefab, transform);
            if (_currentMaterial != null)
            {
                link.SetMaterial(_currentMaterial);
            }
            _links.Add(link);
        }
        // set all links
        Vector2 step = unaryVector * d;
        Vector2 position = endPosition;
        for (int i = 0; i < _links.Count; i++)
        {
            if (i < numLinks)
            {
                _links[i].SetGameObjectActive(true);
                // The first link sits one step from the end point and the last at most at the
                // start point.
                position += step;
                _links[i].SetPosition(position);
                _links[i].UpdateOrientable(unaryVector);
                // Each link gets a distinct z from its index.
                _links[i].SetZ(this, -i);
            }
            else
            {
                _links[i].SetGameObjectActive(false);
            }
        }
    }

    private float GetLinkDistance(float distance)
    {
        return Mathf.Max(distance / maxLinks, minLinkDistance);
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        for (int i = 0; i < _links.Count; i++)
        {
            _links[i].Remove(reason);
        }
        _links.Clear();
        // No shatter sound when the chain was reeled back in.
        if (reason != RemoveReasonEnum.Returned && shatterSound != null)
        {
            Managers.Audio.Play(shatterSound, gameObject);
        }
        for (int i = 0; i < _dependencies.Count; i++)
        {
            // Dependencies can already be destroyed, hence the null check before removing them.
            if (!_dependencies[i].IsNull())
            {
                _dependencies[i].Remove(reason);
            }
        }
        _dependencies.Clear();
        base.Remove(reason);
    }

    public void AddDependency(PoolObject dependency)
    {
        _dependencies.Add(dependency);
    }

    public void RemoveDependency(PoolObject dependency)
    {
        _dependencies.Remove(dependency);
    }

    public override void SetMaterial(Material material)
    {
        if (material == null)
        {
            Log.Err("Setting null material to " + name);
            ResetMaterial();
            return;
        }
        // Cached so links popped later in UpdateChain get the same material.
        _currentMaterial = material;
        for (int i = 0; i < _links.Count; i++)
        {
            _links[i].SetMaterial(_currentMaterial);
        }
    }

    public void ResetMaterial()
    {
        if (_defaultMaterial != null)
        {
            SetMaterial(_defaultMaterial);
        }
        else
        {
            Log.Err("No material set for chain " + name);
        }
    }

    public bool InheritEmplacementPalette()
    {
        return true;
    }
}
