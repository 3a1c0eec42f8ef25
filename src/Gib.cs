/*
 * A physical object that drops any overlay colorization after its material is applied.
 */
using UnityEngine;

public class Gib : PhysicalObject {
    public override void SetMaterial(Material material) {
        base.SetMaterial(material);

        if (_renderer != null) {
            _renderer.material.ClearColorization(ColorizeType.Overlay);
        }
    }
}
