/*
 * Inspector-edited configuration for one world type, a behaviour that only holds data: terrain and
 * path pools, sky data for each time of day, stages banned from the world, and the material used
 * for its menu icon.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class WorldTypeInfo : SafeBehaviour
{
    [Tooltip("World type.")]
    public WorldType worldType;
    [Tooltip("Types of terrain that this world can have. Multiple entries means higher frequency.")]
    public TerrainEnum[] terrainTypes;
    [Tooltip("Types of paths that this world has. Multiple entries means more paths.")]
    public MapPathEnum[] pathTypes;
    [Tooltip("Sky information for each successive time of day.")]
    public SkyInfo[] skyInfos;
    [Tooltip("Stages that cannot spawn in this world.")]
    public StageTypeEnum[] bannedStages;
    [Tooltip("Palette to be used for this planet's menu icon.")]
    public Material iconPalette;
}
