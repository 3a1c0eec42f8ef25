/*
 * Directed link between two tiles, together with the navigation type used to cross it. A* paths
 * are lists of these, and movement reads the destination tile and the cost of the connection type.
 */
using UnityEngine;

public class MapTileConnection
{
    public MapTileInfo origin;
    public MapTileInfo destination;
    public MapNavEnum connectionType;

    public MapTileConnection(MapTileInfo origin, MapTileInfo destination, MapNavEnum connectionType)
    {
        this.origin = origin;
        this.destination = destination;
        this.connectionType = connectionType;
    }

    public override string ToString()
    {
        return "[Connection " + origin + " -> " + destination + " : " + connectionType + "]";
    }
}
