/*
 * Extends an enemy with extra shapeshift forms: GetFormPrefabs takes the base list and appends
 * formPrefabs in inspector order.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyMultiFormEntity : EnemyEntity {
    [Tooltip("Forms that this enemy can shapeshift into, in order.")]
    public AIForm[] formPrefabs;
    
    public override List<Form> GetFormPrefabs(bool includeSelf) {
        List<Form> formPrefabs = base.GetFormPrefabs(includeSelf);
        formPrefabs.AddRange(this.formPrefabs);
        return formPrefabs;
    }
}
