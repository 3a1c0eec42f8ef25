/// <summary>
/// Plain pair of terrain type and map position used to seed generation.
/// </summary>
public class MapTileSeed {
	public TerrainEnum type;
	public Vector2i position;

	public MapTileSeed(TerrainEnum type, Vector2i position) {
		this.type = type;
		this.position = position;
	}
}
