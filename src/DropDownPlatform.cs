/// <summary>
/// Platform that can be crossed from bellow, but settled on from above. If the player is not grounded on top, 
/// then it will slip through from bellow. It can be passed if beneath and aiming upwards.
/// </summary>
public class DropDownPlatform : SafeBehaviour, IPlatform
{
    public PlatformType GetPlatformType()
    {
        // Conveyor belts inherit this type too.
        return PlatformType.DropDownNonShadowable;
    }
}
