/*
 * The base material asset: it has no world palette and returns its assigned debris material
 * unchanged; BuildingMaterial overrides both.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Calsatias/Structure Material")]
public class StructureMaterial : ScriptableObject {
    public Material debrisMaterial;

    public virtual Material GetPalette(WorldType worldType) {
        return null;
    }

    public virtual Material GetDebrisMaterial(Material structurePalette) {
        return debrisMaterial;
    }
}
