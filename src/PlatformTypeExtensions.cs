/*
 * Classifies platform types for two uses: whether a platform can be dropped through and whether it
 * receives shadows.
 */
using UnityEngine;

internal static class PlatformTypeExtensions
{
	public static bool IsDropDown(this PlatformType platform)
	{
        bool value = false;
        // DropDown, Bridge and DropDownNonShadowable return true. Every other type returns false.
        switch (platform) { 
            case PlatformType.DropDown:
            case PlatformType.Bridge:
            case PlatformType.DropDownNonShadowable:
            value = true;
            break;
        default:
            value = false;
            break;
        }
        return value;
	}

    public static bool CanReceiveShadows(this PlatformType platform)
    {
        bool value = false;
        // Standard and DropDownNonShadowable are the only types that return false. For example,
        // DropDown and Bridge both receive shadows.
        switch (platform)
        {
            case PlatformType.Standard:
            case PlatformType.DropDownNonShadowable:
                value = false;
                break;
            default:
                value = true;
                break;
        }
        return value;
    }
}
