/*
 * Lets a MonoBehaviour call its GameObject's GetComponentInParent with the includeInactive flag
 * directly.
 */
using UnityEngine;

public static class MonoBehaviourExtensions
{
    public static T GetComponentInParent<T>(this MonoBehaviour behaviour, bool includeInactive)
    {
        return behaviour.gameObject.GetComponentInParent<T>(includeInactive);
    }
}
