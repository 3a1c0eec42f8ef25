/// <summary>
/// Integer Z offsets for rubble, shadow and dust cloud objects.
/// </summary>
public static class StructureConstants
{
	public static int RubbleZOffset = -10;

	public static int ShadowZOffset = -1;

	public static int DustCloudZOffset = 100;
}
