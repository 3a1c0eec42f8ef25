/*
 * Puts its sprite and particle renderers on the above or below sorting layer, depending on whether
 * local y exceeds heightLimit. This is checked on Start and on each enable.
 */
using UnityEngine;

public class HeightLayerSelector : SafeBehaviour {
    public float heightLimit;

    public string layerAbove;
    public string layerBelow;

    ParticleSystemRenderer _particleRenderer;

    //Automatic
    void Start() {
        _particleRenderer = GetComponent<ParticleSystemRenderer>(false);
        UpdateLayer();
    }

    void OnEnable() {
        UpdateLayer();
    }

    //Logic
    void UpdateLayer() {
        var layerName = transform.localPosition.y > heightLimit ? layerAbove : layerBelow;

        // Each renderer present gets the new layer and is then re-sorted with a zero offset.
        if (_renderer != null) {
            _renderer.sortingLayerName = layerName;
            SetZ(_renderer, 0);
        }
        if(_particleRenderer != null) {
            _particleRenderer.sortingLayerName = layerName;
            SetZ(_particleRenderer, 0);
        }
    }
}
