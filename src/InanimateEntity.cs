using UnityEngine;

/// This represents an entity that doesn't move or has AI, but can attack.
public class InanimateEntity : NonPlayerEntity {
    [Tooltip("Faction this entity belongs to.")]
    public FactionEnum faction;
    
    public override TargetTypeEnum GetTargetType() {
        return TargetTypeEnum.Other;
    }
    
    public override FactionEnum GetOriginalFaction() {
        return faction;
    }
    
    public override EntityEnum GetEntityType() {
        return EntityEnum.Environment;
    }
}
