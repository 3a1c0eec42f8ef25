/*
 * Gives each entity type an integer icon order key. Five robot types get fixed values. Every other
 * type falls back to its own underlying enum integer.
 */
using UnityEngine;

internal static class EntityEnumExtensionMethods
{
    public static int GetIconOrder(this EntityEnum enemy)
    {
        int order;
        // Sorting by these keys puts FighterRobot (3010) before BomberRobot (3020) and
        // HelicopterRobot (3040). TankRobot (1030) comes before DrillerRobot (1050).
        switch (enemy)
        {
            case EntityEnum.TankRobot:
                order = 1030;
                break;
            case EntityEnum.HelicopterRobot:
                order = 3040;
                break;
            case EntityEnum.BomberRobot:
                order = 3020;
                break;
            case EntityEnum.FighterRobot:
                order = 3010;
                break;
            case EntityEnum.DrillerRobot:
                order = 1050;
                break;
            default:
                order = (int)enemy;
                break;
        }
        return order;
    }
}
