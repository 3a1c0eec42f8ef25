/*
 * Coroutines that stage a map actor's arrival and departure. SpawnCoroutine hides the sprite and
 * pans the camera to the spawn tile, then reveals and animates the sprite. It defogs around the
 * tile through the map scene manager and finally returns the camera to normal tracking, with the
 * inspector delays spacing these steps. DespawnCoroutine waits, plays the despawn animation and
 * sound, then waits again, without removing the object itself.
 */
using System.Collections;
using UnityEngine;

public class MapSpawnSequence : SafeBehaviour
{
    [Header("Spawning")]
    [Tooltip("Time between the camera starting to track and the spawn animation starting to play.")]
    public float spawnDelay;
    [Tooltip("Time between the spawn animation starting to play and removing the fog of war from the map tiles.")]
    public float spawnToDefogTime;
    [Tooltip("Time between removing the fog of war from the map tiles and the camera tracking back to the player.")]
    public float defogToTrackBackTime;
    [Tooltip("Sound to play while spawning.")]
    public AudioClip spawnSound;
    [Tooltip("Set the sprite to the airborne layer during the spawn sequence.")]
    public bool setAirborneDuringSpawn;
    [Header("Despawning")]
    public float preDespawnDelay;
    public float postDespawnDelay;
    public AudioClip despawnSound;

    /// <summary>
    /// Subtracted from the target point, so the camera aims 2 units above the tile: a tile at scene
    /// (3, 1) gives the track point (3, 3).
    /// </summary>
    private static readonly Vector2 CameraTrackOffset = new Vector2 (0f, -2f);

    private MapSceneManager _mapSceneManager;
    private CameraTracking _cameraTracking;
    private MapActorSprite _mapActorSprite;
    private SpriteRenderer _spriteRenderer;

    protected override void Initialize ()
    {
        base.Initialize();
    
        _cameraTracking = Managers.Camera.GetTracking();
        
        _mapSceneManager = Managers.MapScene;
        _mapActorSprite = GetComponent<MapActorSprite>();
        _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    public IEnumerator SpawnCoroutine (Vector2i position)
    {
        if (setAirborneDuringSpawn)
        {
            _mapActorSprite.SetAirborne (true);
        }
        // The renderer stays hidden while the camera travels, so the actor only appears once its
        // spawn animation starts.
        _spriteRenderer.enabled = false;
        yield return TrackCameraToPositionCoroutine (position);
        _spriteRenderer.enabled = true;
        _mapActorSprite.Animate ("Spawn");
        if (spawnSound != null)
        {
            Managers.Audio.Play (spawnSound, _spriteRenderer.gameObject);
        }
        yield return new WaitForSeconds (spawnToDefogTime);
        // Fog lifts only after spawnToDefogTime has passed since the animation started, and the
        // airborne layer is dropped right after.
        _mapSceneManager.Defog (position);
        if (setAirborneDuringSpawn)
        {
            _mapActorSprite.SetAirborne (false);
        }
        yield return new WaitForSeconds (defogToTrackBackTime);
        _cameraTracking.SetTrackingMode (CameraTrackingModeEnum.Normal);
    }

    /// <summary>
    /// Points the camera at the spawn point, then waits the camera's reported tracking time plus
    /// spawnDelay. For example, a 1.5 s pan with a 0.5 s delay waits 2 s.
    /// </summary>
    public IEnumerator TrackCameraToPositionCoroutine (Vector2i position)
    {
        Vector2 trackPoint = MapUtils.MapToScenePosition (position) - CameraTrackOffset;
        _cameraTracking.SetTrackingMode(CameraTrackingModeEnum.TrackPosition, trackPoint);
        float trackingTime = _cameraTracking.GetTrackingTime();
        trackingTime += spawnDelay;
        yield return new WaitForSeconds(trackingTime);
    }

    public IEnumerator DespawnCoroutine ()
    {
        yield return new WaitForSeconds (preDespawnDelay);
        _mapActorSprite.Animate ("Despawn");
        if (despawnSound != null)
        {
            Managers.Audio.Play (despawnSound, _spriteRenderer.gameObject);
        }
        yield return new WaitForSeconds (postDespawnDelay);
    }
}
