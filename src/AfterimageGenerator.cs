using System.Collections;
using UnityEngine;

/// <summary>
/// Leaves afterimages of its sprite behind at a fixed interval while generating (dashes and the like).
/// </summary>
public class AfterimageGenerator : SafeBehaviour {
    [Tooltip("Seconds between two afterimages.")]
    public float interval = 0.05f;

    private EffectsManager _effectsManager;
    private Coroutine _generation;

    protected override void Initialize() {
        base.Initialize();
        _effectsManager = Managers.Effects;
    }

    /// <summary>
    /// The first afterimage appears at once; starting again while generating changes nothing.
    /// </summary>
    public void StartGeneration() {
        EnsureInitialized();
        if (_generation == null) {
            _generation = StartCoroutine(GenerationCoroutine());
        }
    }

    public void StopGeneration() {
        if (_generation != null) {
            StopCoroutine(_generation);
            _generation = null;
        }
    }

    private IEnumerator GenerationCoroutine() {
        WaitForSeconds wait = new WaitForSeconds(interval);
        while (true) {
            // Drawn behind the sprite it copies, facing the same way.
            _effectsManager.CreateAfterimage(_renderer.sprite, _renderer.transform.position, _renderer.transform.lossyScale.x >= 0f, _renderer, -1);
            yield return wait;
        }
    }
}
