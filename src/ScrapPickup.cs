/// <summary>
/// The isLarge flag selects both the pickup type and the currency value, large or small.
/// </summary>
public class ScrapPickup : Pickup
{
    
    public bool isLarge;
    protected override PickupType GetPickupType()
    {
        return isLarge ? PickupType.LargeScrap : PickupType.SmallScrap;
    }
    public int GetValue()
    {
        return isLarge ? CurrencyConstants.LargeScrapPickupValue : CurrencyConstants.SmallScrapPickupValue;
    }
}
