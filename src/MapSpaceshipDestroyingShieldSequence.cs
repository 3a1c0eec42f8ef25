/*
 * Plays a stage sprite's shield-destroying move as a coroutine. The sprite is put on the airborne
 * layer, waits half a second, then starts its animation and optional jet and beam sounds. The
 * coroutine then polls every 0.1 seconds until the rendered sprite's map x falls below the shield
 * column stored in the map state, so a caller can yield on it to wait until the sprite has passed
 * the shield.
 */
using System.Collections;
using UnityEngine;

public class MapSpaceshipDestroyingShieldSequence : SafeBehaviour
{
    [Header("Destroy Shield")]
    public AudioClip jetSound;
    public AudioClip beamSound;

    private const float PreAnimationDelay = 0.5f;
    private const float TimeGrain = 0.1f;
    
    private MapState _mapState;
    private MapSceneManager _mapSceneManager;
    private MapActorSprite _mapActorSprite;
    private SpriteRenderer _spriteRenderer;

    protected override void Initialize ()
    {
        base.Initialize();
        
        _mapSceneManager = Managers.MapScene;
        _mapState = Managers.MapState;
        _mapActorSprite = GetComponent<MapActorSprite>();
        _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    public IEnumerator DestroyShieldCoroutine ()
    {
        _mapActorSprite.SetAirborne(true);
        yield return new WaitForSeconds(PreAnimationDelay);
        _mapActorSprite.Animate ("Destroy Shield");
        if (jetSound != null)
        {
            Managers.Audio.Play (jetSound, _spriteRenderer.gameObject);
        }
        if (beamSound != null)
        {
            Managers.Audio.Play (beamSound, _spriteRenderer.gameObject);
        }
        var extendedPastShield = false;
        while (!extendedPastShield)
        {
            yield return new WaitForSeconds (TimeGrain);
            // Converts the child renderer's scene position back to map coordinates. The loop ends
            // once x < shieldX; for example, x 4 with shieldX 5 ends it. The airborne flag set at
            // the start is not reset here.
            extendedPastShield = MapUtils.SceneToMapPosition (_spriteRenderer.GetPosition()).x < _mapState.shieldX;
        }
    }
}
