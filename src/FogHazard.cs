/*
 * Fog hazard that blocks vision everywhere except within visibilityDistance of the closest player.
 * It gives each player a pooled anti-fog object that is parented to them. The fog alphas are
 * picked from two editor pairs depending on whether the current CRT mode has scanlines. They are
 * reapplied whenever that preference changes, and the anti-fog list is pruned of inactive entries
 * at the same time.
 */
using System.Collections.Generic;
using UnityEngine;

public class FogHazard : BaseHazard
{
    #region Editor

    public SpriteRenderer opaqueFog;
    public SpriteRenderer translucentFog;
    public AntiFog antiFogPrefab;
    public float visibilityDistance;

    /// <summary>
    /// OnScanlinesChanged uses the _Scanlines pair or the _NoScanlines pair as a set for both fog
    /// layers.
    /// </summary>
    public DiffFloat opaqueFogAlpha_Scanlines = 0.65f;
    public DiffFloat opaqueFogAlpha_NoScanlines = 0.7f;
    public DiffFloat translucentFogAlpha_Scanlines = 0.55f;
    public DiffFloat translucentFogAlpha_NoScanlines = 0.6f;

    #endregion

    #region Fields

    private PlayersManager _playersManager;
    private MoveParams _moveParams = new MoveParams();
    /// <summary>
    /// Entries whose objects are no longer active are dropped only in OnScanlinesChanged.
    /// </summary>
    private List<AntiFog> _antiFogs = new List<AntiFog>();

    #endregion

    #region Methods

    protected override void Initialize()
    {
        base.Initialize();
        _playersManager = Managers.Players;
        Managers.Event.onPreferenceChanged += OnPreferenceChanged;
        // Runs once here so the alphas match the current preference before any change event
        // arrives.
        OnScanlinesChanged();
    }

    #endregion

    #region Virtual Methods

    public override HazardEnum GetHazardType()
    {
        return HazardEnum.Fog;
    }

    protected override void AffectEntity(IEntity entity)
    {
        base.AffectEntity(entity);
        if (entity.IsPlayer())
        {
            AntiFog antiFog = Managers.Pool.PopFromPool<AntiFog>(antiFogPrefab);
            // Only player entities get one, and the cast requires every player to be an
            // ActorEntity. All anti-fogs share the one _moveParams instance.
            antiFog.SetParent((ActorEntity)entity, _moveParams);
            _antiFogs.Add(antiFog);
        }
    }

    #endregion

    #region Event Handlers

    private void OnPreferenceChanged(PreferenceEnum preference)
    {
        if (preference == PreferenceEnum.CRTMode)
        {
            OnScanlinesChanged();
        }
    }

    private void OnScanlinesChanged()
    {
        bool hasScanlines = Managers.Preferences.GetCRTMode().HasScanlines();
        opaqueFog.SetAlpha((float)(hasScanlines ? opaqueFogAlpha_Scanlines : opaqueFogAlpha_NoScanlines));
        translucentFog.SetAlpha((float)(hasScanlines ? translucentFogAlpha_Scanlines : translucentFogAlpha_NoScanlines));
        // The loop runs backwards so RemoveAt does not skip the element after a removed one.
        for (int i = _antiFogs.Count - 1; i >= 0; i--)
        {
            if (ObjectUtils.IsActive(_antiFogs[i]))
            {
                // This must follow the opaque fog's SetAlpha above, because each active anti-fog
                // copies that new alpha.
                _antiFogs[i].SetAlpha(opaqueFog.color.a);
            }
            else
            {
                _antiFogs.RemoveAt(i);
            }
        }
    }

    #endregion

    #region Visibility

    public override bool ObstructsVision()
    {
        return true;
    }

    public override bool ObstructsVision(Vector2 point)
    {
        Vector2 playerOffset;
        // Vision is blocked when there is no player at all, or when the closest player is farther
        // than visibilityDistance. Squared lengths are compared. For example, offset (3,4) with
        // distance 5 gives 25 > 25, which is false, so the point is visible.
        return _playersManager.GetClosestPlayer(point, out playerOffset) == null || playerOffset.sqrMagnitude > Mathf.Pow(visibilityDistance, 2);
    }

    #endregion
}
