/*
 * Offers one world as the next destination. Choosing it reports the world to the next-planet menu.
 * The description lists each hazard of the world with a coloured word for how often it occurs. The
 * option is selectable by the navigable flag given at construction, the same for every player
 * slot. World type and reveal state are read from the world.
 */
using System.Collections.Generic;
using UnityEngine;

internal class NextPlanetCommand : PlanetSelectCommand
{
    private NextPlanetMenu _menu;
    private World _world;
    private bool _navigable;

    public NextPlanetCommand(NextPlanetMenu menu, World world, bool navigable)
    {
        _menu = menu;
        _world = world;
        _navigable = navigable;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        _menu.OnPlanetSelected(_world);

        return CommandResultEnum.Next;
    }

    public override string GetName()
    {
        return _world.name;
    }

    public override string GetDescription(int playerSlot)
    {
        string description = HazardStrings.Hazards;
        System.Collections.Generic.List<World.HazardIncidence> hazards = _world.GetHazards();
        // A world with no hazards still gets one line, naming the None hazard.
        if (hazards.Count > 0)
        {
            for (int i = 0; i < hazards.Count; ++i)
            {
                description += string.Format("\n- {0}: {1}", GetHazardName(hazards[i].hazardType), GetHazardIncidence(hazards[i].stageIncidence));
            }
        }
        else
        {
            description += string.Format("\n- {0}", HazardStrings.HazardNames[HazardEnum.None]);
        }

        return description;
    }

    private string GetHazardName(HazardEnum hazard)
    {
        return HazardStrings.HazardNames[hazard];
    }

    private string GetHazardIncidence(float incidence)
    {
        string description;
        Color color;
        // Incidence falls into six bands, 0.15 wide, each with its own word and highlight colour.
        // For example, 0.5 fails the checks against 0.15, 0.3 and 0.45 and lands in Frequently,
        // light orange. Anything from 0.75 up, including values above 1, reads Constantly, and
        // negative values read Rarely.
        if (incidence < .15f)
        {
            description = HazardStrings.Rarely;
            color = Colors.LightBlue;
        }
        else if (incidence < .3f)
        {
            description = HazardStrings.Infrequently;
            color = Colors.LightGreen;
        }
        else if (incidence < .45f)
        {
            description = HazardStrings.Occasionally;
            color = Colors.Yellow;
        }
        else if (incidence < .6f)
        {
            description = HazardStrings.Frequently;
            color = Colors.LightOrange;
        }
        else if (incidence < .75f)
        {
            description = HazardStrings.VeryFrequently;
            color = Colors.DarkOrange;
        }
        else
        {
            description = HazardStrings.Constantly;
            color = Colors.LightRed;
        }
        description = StringUtils.Highlight(description, color);
        return description;
    }

    public override WorldType GetWorldType()
    {
        return _world.type;
    }

    public override bool IsWorldRevealed()
    {
        return _world.revealed;
    }

    public override bool IsSelectable(int playerSlot)
    {
        return _navigable;
    }

    public World GetWorld()
    {
        return _world;
    }
}
