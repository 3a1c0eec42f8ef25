/*
 * Removes its entity once none of its required objects is still active; requisites are checked
 * each physics step, and inactive ones are dropped for good.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dependent : SafeBehaviour {
    private List<GameObject> _requisites = new List<GameObject>();

    private ActorEntity _entity;

    protected override void Initialize() {
        base.Initialize();

        _entity = GetComponent<ActorEntity>();
    }

    public void AddRequisite(GameObject requisite) {
        _requisites.Add(requisite);
    }

    protected new void FixedUpdate() {
        for (int i = _requisites.Count - 1; i >= 0; i--) {
            if (!ObjectUtils.IsActive(_requisites[i])) {
                _requisites.RemoveAt(i);
            }
        }
        // An entity with no requisites added is removed on its first step.
        if (_requisites.Count <= 0) {
            _entity.Remove(RemoveReasonEnum.Dependency);
        }
    }
}
