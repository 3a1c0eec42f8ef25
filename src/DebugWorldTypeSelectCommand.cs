/*
 * A debug option that cycles through every world type except Undefined. On confirm, it builds
 * debug worlds of the chosen type and sends the game to the map generator. The starting selection
 * is the current world's type, or index 0 when that type is not in the list.
 */
using System.Collections.Generic;
using System;

public class DebugWorldTypeSelectCommand : CycleCommand
{
    GameState _gameState;
    private List<WorldType> _worldTypes = new List<WorldType>();
    int _worldTypeIndex = -1;

    public DebugWorldTypeSelectCommand()
    {
        _gameState = Managers.GameState;
        // The -1 initialiser is replaced by 0 here, so the index is never negative even when the
        // current world type is Undefined.
        _worldTypeIndex = 0;
        WorldType currentWorldType = _gameState.GetCurrentWorld().type;

        WorldType[] worldTypes = (WorldType[])Enum.GetValues(typeof(WorldType));
        foreach (WorldType worldType in worldTypes)
        {
            if (worldType != WorldType.Undefined)
            {
                _worldTypes.Add(worldType);

                if (worldType == currentWorldType)
                {
                    _worldTypeIndex = _worldTypes.Count - 1;
                }
            }
        }
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        _worldTypeIndex += direction;
        _worldTypeIndex = _worldTypeIndex.Loop(_worldTypes.Count);

        RefreshOption();

        return CommandResultEnum.Ok;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        // The map is marked as not generated before the new worlds are created and the map
        // generator is entered.
        Managers.MapState.isMapGenerated = false;
        _gameState.CreateDebugWorlds(_worldTypes[_worldTypeIndex]);
        Managers.GameFlow.ToMapGenerator();

        return CommandResultEnum.Next;
    }

    public override string GetName()
    {
        return "Start World:";
    }

    public override string GetDescription(int playerSlot)
    {
        return "Start a new world of type " + GetSelectedOption() + ".";
    }

    public override string GetSelectedOption()
    {
        return _worldTypes[_worldTypeIndex].ToString();
    }
}
