/*
 * Scene placeholders that create a pooled building at their own position and renderer size, then
 * hide themselves. The fixed variant uses a set prefab and copies the placeholder's material onto
 * the building. The random variant takes StructureManager's building prefabs and keeps those whose
 * RandomTileBounder accepts both the placeholder's width and height. It then picks one weighted by
 * frequency and passes unique picks to BanBuilding.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BuildingPlaceholder_Base : SafeBehaviour {
    public bool isIndestructible;
    
    private PoolManager _pool;

    protected abstract Building GetBuildingPrefab();

    protected override void Initialize() {
        base.Initialize();
        _pool = Managers.Pool;
        Building prefab = GetBuildingPrefab();
        if (prefab != null) {
            CreateBuilding(prefab);
        }

        // The placeholder is deactivated whether or not a building was created.
        SetGameObjectActive(false);
    }

    protected virtual Building CreateBuilding(Building prefab) {
        Building building = _pool.PopFromPool<Building>(prefab, transform.parent, false, false);
        // Position and size are set before the building is activated, so its OnEnable shadow setup
        // sees the final bounds.
        building.SetPosition(GetPosition());
        building.SetSize(_renderer.size);
        building.SetGameObjectActive(true);
        if (isIndestructible) {
            building.SetIndestructible(true);
        }

        return building;
    }
}

public class BuildingPlaceholder_Fixed : BuildingPlaceholder_Base {
    public Building buildingPrefab;

    protected override Building CreateBuilding(Building prefab) {
        Building building = base.CreateBuilding(prefab);
        
        // The building's own material is kept when the placeholder renderer has none.
        if (_renderer.material != null) {
            building.SetMaterial(_renderer.material);
        }

        return building;
    }

    protected override Building GetBuildingPrefab() {
        return buildingPrefab;
    }
}

public class BuildingPlaceholder_Random : BuildingPlaceholder_Base {
    private List<Building> _buildingPrefabs = new ();
    
    /// <summary>
    /// Returns null and logs a per-prefab explanation when no candidate fits the requested size.
    /// </summary>
    protected override Building GetBuildingPrefab() {
        Building prefab = null;
        Vector2 size = _renderer.size;
        
        // Construct the full list of selectable buildings.
        _buildingPrefabs.AddRange(Managers.Structure.buildingPrefabs);
        
        // Find all valid building prefabs.
        List<int> validBuildingIndexes = new ();
        for (int i = 0; i < _buildingPrefabs.Count; i++) {
            RandomTileBounder randomTileBounder = _buildingPrefabs[i].GetComponent<RandomTileBounder>();
            // Each candidate prefab must have a RandomTileBounder; a prefab is valid only if both
            // dimensions fit.
            if (randomTileBounder.IsValidWidth(size.x) && randomTileBounder.IsValidHeight(size.y)) {
                validBuildingIndexes.Add(i);
            }
        }

        if (validBuildingIndexes.Count > 0) {
            prefab = SelectBuildingPrefab(validBuildingIndexes);
        } else {
            Log.Err(GetSizeErrorMessage(size));
        }

        return prefab;
    }

    private Building SelectBuildingPrefab(List<int> validBuildingIndexes) {
        // Pick a random building prefab, weighted by each building's frequency value.
        WeightSelector weightSelector = new WeightSelector();
        for (int i = 0; i < validBuildingIndexes.Count; i++) {
            // Weights are added in the same order as validBuildingIndexes, so a selector position
            // maps back through that list to a prefab index.
            weightSelector.AddWeight(_buildingPrefabs[validBuildingIndexes[i]].GetFrequency());
        }

        int finalIndex;
        // When every weight is zero, the choice falls back to a uniform pick among the valid
        // prefabs.
        if (weightSelector.GetWeightSum() > 0) {
            finalIndex = validBuildingIndexes[weightSelector.GetRandomIndex()];
        } else {
            // Not every building has a positive weight so, as a fallback if we get an unlucky set, select a building totally randomly.
            finalIndex = validBuildingIndexes.RandomElement();
        }

        Building selectedPrefab = _buildingPrefabs[finalIndex];
        if (selectedPrefab.isUnique) {
            Managers.Structure.BanBuilding(_buildingPrefabs[finalIndex]);
        }
        return selectedPrefab;
    }

    /// <summary>
    /// Gives one line per candidate naming the first check it fails. Ranges are tile counts times
    /// tileSize, and "???" means no listed check explains the failure.
    /// </summary>
    private string GetSizeErrorMessage(Vector2 requestedSize) {
        string message = "Can't find building of matching size.";

        for (int i = 0; i < _buildingPrefabs.Count; i++) {
            message += "\n" + _buildingPrefabs[i].name + " - ";
            RandomTileBounder random = _buildingPrefabs[i].GetComponent<RandomTileBounder>();
            if (!random.IsValidWidth(requestedSize.x)) {
                message += $"Can't match width: requested {requestedSize.x}, building is {random.minWidth * random.tileSize}-{random.maxWidth * random.tileSize}.";
            } else if (!random.IsValidHeight(requestedSize.y)) {
                message += $"Can't match height: requested {requestedSize.y}, building is {random.minHeight * random.tileSize}-{random.maxHeight * random.tileSize}.";
            } else if (Managers.Structure.IsBanned(_buildingPrefabs[i])) {
                message += $"Building is banned.";
            } else {
                message += $"???";
            }
        }

        return message;
    }
}
