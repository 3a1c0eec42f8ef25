/*
 * Only ObjectiveDependant spawn orders spawn after the stage intro.
 */
using UnityEngine;

public static class SpawnOrderEnumExtensions {

    public static bool SpawnAfterIntro(this SpawnOrderEnum order)
    {
        return order == SpawnOrderEnum.ObjectiveDependant;
    }
}
