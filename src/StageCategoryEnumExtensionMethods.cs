/*
 * Classifies stage categories, telling playable stages apart from map and reward nodes and picking
 * out bosses.
 */
using UnityEngine;

internal static class StageCategoryEnumExtensionMethods {

    public static bool IsStage(this StageCategoryEnum category)
    {
        bool value = true;
        // Map, Spaceship, FreeModule and ExtraHeart are not stages. Every other category,
        // including Boss, is.
        switch (category)
        {
            case StageCategoryEnum.Map:
            case StageCategoryEnum.Spaceship:
            case StageCategoryEnum.FreeModule:
            case StageCategoryEnum.ExtraHeart:
                value = false;
                break;
        }
        return value;
    }

    public static bool IsBoss(this StageCategoryEnum category) {
        bool value = false;
        if (category == StageCategoryEnum.Boss) 
            value = true;
        return value;
    }
}
