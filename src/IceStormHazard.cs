/*
 * Periodic hazard where each active phase sends one ice gust at a random height within a band
 * above ground level. It keeps a list of registered snow emitters and relays the gust's current y
 * position and height to each of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceStormHazard : PeriodicHazard
{
    #region Editor

    public IceGust iceGust;
    public float minIceGustFloorDistance;
    public float maxIceGustFloorDistance;

    #endregion

    #region Fields

    private float _minIceGustY;
    private float _maxIceGustY;
    private List<FallingSnow> _snowEmitters = new List<FallingSnow>();

    #endregion

    #region Virtual Methods

    public override HazardEnum GetHazardType()
    {
        return HazardEnum.IceStorm;
    }

    protected override void Start()
    {
        base.Start();
        // The band is fixed once at Start. For example, ground level 2 with distances 1 and 4
        // gives gusts between y 3 and 6.
        float groundLevel = Managers.Terrain.GetGroundLevel(false, false, true);
        _minIceGustY = groundLevel + minIceGustFloorDistance;
        _maxIceGustY = groundLevel + maxIceGustFloorDistance;
    }

    protected override IEnumerator HazardActivationCoroutine(int cycle)
    {
        float y = Random.Range(_minIceGustY, _maxIceGustY);
        // The hazard duration becomes the gust's hold time between fades, so a gust lasts that
        // plus two appearance times.
        yield return iceGust.GustCoroutine(y, GetHazardDuration());
    }

    #endregion

    #region Methods

    /// <summary>
    /// Emitters added here receive every later stream update; this class never removes them.
    /// </summary>
    public void Register(FallingSnow fallingSnow)
    {
        _snowEmitters.Add(fallingSnow);
    }

    public void SetSnowStreamY(float yPosition)
    {
        for (int i = 0; i < _snowEmitters.Count; i++)
        {
            _snowEmitters[i].streamY = yPosition;
        }
    }

    public void SetSnowStreamHeight(float ySize)
    {
        for (int i = 0; i < _snowEmitters.Count; i++)
        {
            _snowEmitters[i].streamHeight = ySize;
        }
    }

    #endregion
}
