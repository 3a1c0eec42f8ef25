using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules carried by the game's own types that were missing: integer vectors as the map and menus use
/// them, enum cycling, the enum orders the code relies on, and planet names.
/// </summary>
[Collection("Engine")]
public class OwnTypesTests
{
    [Fact]
    public void Vector2iWorksAsMapAndMenuCoordinates()
    {
        // Map cells and scene positions convert both ways; float error in the scene position is rounded
        // away.
        Vector2i cell = new Vector2i(3, 2);
        Vector2 scene = MapUtils.MapToScenePosition(cell);
        Assert.Equal(4.8f, scene.x, 4);
        Assert.Equal(3.2f, scene.y, 4);
        Assert.Equal(cell, MapUtils.SceneToMapPosition(scene));
        Assert.Equal(cell, MapUtils.SceneToMapPosition(scene + new Vector2(0.3f, -0.3f)));
        Assert.Equal(new Vector2i(-1, 3), (Vector2i)new Vector2(-0.6f, 2.5001f));

        // Menu steps, the (-1, -1) "no position" marker and the texture size rounding.
        Assert.Equal(new Vector2i(-1, 0), -1 * Vector2i.right);
        Assert.Equal(new Vector2i(-1, -1), Vector2i.one * -1);
        Assert.Equal(new Vector2i(2, 1), Vector2i.right + Vector2i.right + Vector2i.up);
        Assert.Equal(new Vector2i(24, 16), ((new Vector2i(17, 15) / 8) + Vector2i.one) * 8);
        Vector2 scaled = Vector2i.left * 0.5f;
        Assert.Equal(new Vector2(-0.5f, 0f), scaled);

        // Grid bounds include the minimum and exclude the maximum.
        Assert.True(Vector2i.zero.IsWithinBounds(Vector2i.zero, new Vector2i(2, 3)));
        Assert.True(new Vector2i(1, 2).IsWithinBounds(Vector2i.zero, new Vector2i(2, 3)));
        Assert.False(new Vector2i(2, 0).IsWithinBounds(Vector2i.zero, new Vector2i(2, 3)));
        Assert.False(new Vector2i(0, -1).IsWithinBounds(Vector2i.zero, new Vector2i(2, 3)));

        Assert.Equal(5f, Vector2i.Distance(Vector2i.zero, new Vector2i(3, 4)));
        Assert.Equal(25, new Vector2i(3, 4).sqrMagnitude);
        Assert.Equal(5, MapUtils.GetGridDistance(Vector2i.zero, new Vector2i(2, -3)));

        // Equal coordinates are the same dictionary key.
        var tiles = new Dictionary<Vector2i, string> { { new Vector2i(1, 1), "a" } };
        Assert.Equal("a", tiles[Vector2i.one]);
        Assert.True(new Vector2i(1, 1) == Vector2i.one);
        Assert.True(Vector2i.up != Vector2i.down);
    }

    [Fact]
    public void EnumsCycleInValueOrderAndWrap()
    {
        Assert.Equal(WarningColorEnum.Red, WarningColorEnum.White.Next());
        Assert.Equal(WarningColorEnum.White, WarningColorEnum.Blue.Next());
        Assert.Equal(WarningColorEnum.Blue, WarningColorEnum.White.Prev());
        Assert.Equal(WarningColorEnum.Yellow, WarningColorEnum.White.Skip(3));
        Assert.Equal(WarningColorEnum.Green, WarningColorEnum.White.Skip(-2));

        // Names that share a value count once: from Keyboard the walk passes every gamepad and then
        // wraps to None (DebugManager stops there).
        var walked = new List<InputMethodEnum>();
        for (InputMethodEnum method = InputMethodEnum.Keyboard; method != InputMethodEnum.None; method = method.Next())
        {
            walked.Add(method);
        }
        Assert.Equal(new[] { InputMethodEnum.Keyboard, InputMethodEnum.Gamepad1, InputMethodEnum.Gamepad2, InputMethodEnum.Gamepad3, InputMethodEnum.Gamepad4 }, walked);

        // Elites step one level tougher, and only values above Normal are tough.
        Assert.Equal(VulnerabilityStrength.Resistent, VulnerabilityStrength.Normal.Next());
        Assert.Equal(VulnerabilityStrength.Immune, VulnerabilityStrength.VeryResistent.Next());
        Assert.True(VulnerabilityStrength.Resistent > VulnerabilityStrength.Normal);
        Assert.True(VulnerabilityStrength.Weak < VulnerabilityStrength.Normal);

        // Modules cycle through actives and passives alike.
        Assert.Equal(ModuleEnum.MultiJump, ModuleEnum.Rewind.Next());
        Assert.Equal(ModuleEnum.Rewind, ModuleEnum.MultiJump.Prev());
    }

    [Fact]
    public void EnumOrdersTheCodeReliesOn()
    {
        // The drone range BladeShieldDrone..PoisonDrone holds every drone and nothing else, among the
        // passive modules (20000 and up); the actives start at 10000.
        var drones = new[] { ModuleEnum.BladeShieldDrone, ModuleEnum.GunDrone, ModuleEnum.BeamDrone, ModuleEnum.FlameDrone, ModuleEnum.FreezeDrone, ModuleEnum.PoisonDrone };
        foreach (ModuleEnum module in System.Enum.GetValues(typeof(ModuleEnum)))
        {
            bool inDroneRange = module >= ModuleEnum.BladeShieldDrone && module <= ModuleEnum.PoisonDrone;
            Assert.Equal(System.Array.IndexOf(drones, module) >= 0, inDroneRange);
            Assert.True(!inDroneRange || (int)module >= 20000, module.ToString());
        }
        Assert.InRange((int)ModuleEnum.Dash, 10000, 19999);
        Assert.InRange((int)ModuleEnum.Rewind, 10000, 19999);

        // Only WorldType.Undefined (alias None) is not a real world type.
        var worldTypes = new HashSet<WorldType>((WorldType[])System.Enum.GetValues(typeof(WorldType)));
        worldTypes.Remove(WorldType.Undefined);
        Assert.Equal(new HashSet<WorldType> { WorldType.Eden, WorldType.Ice, WorldType.Desert, WorldType.Lava }, worldTypes);

        // InputActionEnum holds exactly the button actions (PlayerInput polls every value).
        var actions = new HashSet<string>(System.Enum.GetNames(typeof(InputActionEnum)));
        Assert.Equal(new HashSet<string> { "Jump", "Melee", "Ranged", "Shapeshift", "Module1", "Module2", "Menu", "Accept", "Cancel", "Start", "DebugMenu" }, actions);

        // The usability is a score: Banned below 0 is never picked, NoMatch is 0.
        Assert.True((int)TerrainUsabilityEnum.Banned < 0);
        Assert.Equal(0, (int)TerrainUsabilityEnum.NoMatch);
        Assert.True(TerrainUsabilityEnum.TerrainMatch < TerrainUsabilityEnum.FeatureMatch);
        Assert.True(TerrainUsabilityEnum.FeatureMatch < TerrainUsabilityEnum.Preferred);

        // BaseAction casts its own states to these values.
        Assert.Equal(PhysicalStateEnum.Dash, (PhysicalStateEnum)(int)BaseAction.ActionStateEnum.Dash);
        Assert.Equal(PhysicalStateEnum.Frictionless, (PhysicalStateEnum)(int)BaseAction.ActionStateEnum.Frictionless);
        Assert.Equal(PhysicalStateEnum.Guarding, (PhysicalStateEnum)(int)BaseAction.ActionStateEnum.Guarding);
    }

    [Fact]
    public void PlanetNamesFollowTheWorldTypeAndTheRandomState()
    {
        foreach (WorldType type in new[] { WorldType.Eden, WorldType.Ice, WorldType.Desert, WorldType.Lava, WorldType.Undefined })
        {
            Random.InitState(42);
            string name = WorldNameGenerator.GeneratePlanetName(type);
            Random.InitState(42);
            Assert.Equal(name, WorldNameGenerator.GeneratePlanetName(type));

            Assert.True(name.Length >= 3, name);
            Assert.True(char.IsUpper(name[0]), name);
        }

        // Over many names each type keeps to its own syllables, so the types hardly share names.
        var iceNames = new HashSet<string>();
        var lavaNames = new HashSet<string>();
        Random.InitState(7);
        for (int i = 0; i < 200; i++)
        {
            iceNames.Add(WorldNameGenerator.GeneratePlanetName(WorldType.Ice).Split(' ')[0]);
            lavaNames.Add(WorldNameGenerator.GeneratePlanetName(WorldType.Lava).Split(' ')[0]);
        }
        Assert.True(iceNames.Count > 50);
        iceNames.IntersectWith(lavaNames);
        Assert.Empty(iceNames);
    }
}
