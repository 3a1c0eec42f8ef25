/*
 * Runs in the PostSpawn order and moves each registered entity whose type matches an entry to that
 * entry's fixed position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Modifies entity spawn positions during debug. Used during planetary invasion.
/// </summary>
public class DebugSpawnPositionModifier : BaseSpawner {
    /////////////////////////////////////////////////// Unity inspector values ///////////////////////////////////////////////////
    
    public EntityPosition[] entityPositions;

    /////////////////////////////////////////////////// Fields ///////////////////////////////////////////////////
    
    EntityManager _entityManager;

    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    protected override void Initialize() {
        base.Initialize();

        _entityManager = Managers.Entity;
    }

    public override SpawnOrderEnum GetSpawnOrder() {
        return SpawnOrderEnum.PostSpawn;
    }

    public override void Spawn() {
        List<ActorEntity> entities = _entityManager.GetEntities();
        for (int i = 0; i < entities.Count; i++) {
            for (int j = 0; j < entityPositions.Length; j++) {
                // Entries are not exited early, so if several entries share a type, the last one
                // decides the position, and every entity of that type ends up on the same point.
                if (entities[i].GetEntityType() == entityPositions[j].entity) {
                    entities[i].SetPosition(entityPositions[j].position);
                }
            }
        }
    }

    /////////////////////////////////////////////////// Subclasses ///////////////////////////////////////////////////

    [Serializable]
    public class EntityPosition {
        public EntityEnum entity;
        /// <summary>
        /// Passed unchanged to SetPosition.
        /// </summary>
        public Vector2 position;
    }
}
