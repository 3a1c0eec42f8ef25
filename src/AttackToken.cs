using UnityEngine;

// Represents the right to use an attack, which limits the number of players that can perform the same  attack
// simultaneously. If the same player requests an attack that costs more simultaneously, the cheapest attack's cooldown time
// is attached to the original token for future requests that may cost more.
public class AttackToken
{
    // Properties
    public AttackTokenType type;
    public float cooldownEnd;

    // Constructor
    public AttackToken(AttackTokenType type)
    {
        this.type = type;
    }

    // Checks if the assigned token is compatible with the requested one
    public bool CanAssign(AttackTokenType requestedType)
    {
        var result = false;
        // Only the same attack type may reuse the token, and only after its cooldown has passed.
        if (type == requestedType && Time.time > cooldownEnd)
        {
            result = true;
        }
        return result;
    }

    // Sets the end of cooldown time
    public void Release(float cooldown)
    {
        // Cooldown is measured from the moment of release.
        cooldownEnd = Time.time + cooldown;
    }
}
