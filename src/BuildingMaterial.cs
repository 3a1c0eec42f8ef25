/*
 * An asset that holds palettes for each world type and a difficulty-based frequency used to weight
 * random building choice. It also recolours debris to match the building's palette.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Calsatias/Building Material")]
public class BuildingMaterial : StructureMaterial {
    [Serializable] public class WorldPalette {
        public WorldType worldType;
        public Material[] palettes;
    }
    
    [ArrayElementTitle("worldType")] public WorldPalette[] palettes;
    [Tooltip("Chance that a building of this material is selected, relative to difficulty, with 1 being the highest chance.")] 
    public DiffFloat frequency;

    /// <summary>
    /// The first matching world entry that gives a palette wins; the result is null if no entry
    /// matches.
    /// </summary>
    public override Material GetPalette(WorldType worldType) {
        Material palette = null;
        for (int i = 0; i < palettes.Length && palette == null; i++) {
            if (palettes[i].worldType == worldType) {
                palette = palettes[i].palettes.RandomElement();
            }
        }

        return palette;
    }

    public override Material GetDebrisMaterial(Material structurePalette) {
        Material debris = base.GetDebrisMaterial(structurePalette);
        if (debris != null) {
            TexturePaletteSwapper swapper = new TexturePaletteSwapper(structurePalette);
            // The debris is copied so the palette-swapped texture doesn't change the shared debris
            // material.
            debris = new Material(debris);
            Texture2D paletteTexture = (Texture2D) debris.GetMainTexture();
            debris.SetMainTexture(swapper.PaletteSwap(paletteTexture));
        }

        return debris;
    }
}
