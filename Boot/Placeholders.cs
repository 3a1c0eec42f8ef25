// The start's stand-in for the scenes' and prefabs' inspector references: no scene or prefab files
// exist, so a component gets what the engine's serializer would have given it. Strings, arrays,
// lists and serializable classes are never null; an object reference becomes a blank placeholder:
// a GameObject carrying the component that the field's type names (a child of the same object, or,
// for a field named as a prefab, a prefab of its own), its own references filled the same way.
// Nothing is drawn: sprites, materials, clips and fonts are blank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Placeholders
{
    private const int MaxDepth = 4;
    private static readonly Dictionary<Type, Object> Assets = new Dictionary<Type, Object>();
    private static readonly Dictionary<string, Component> Prefabs = new Dictionary<string, Component>();

    // Components that a prefab holds beside the one that its field's type names, where the game's
    // code gets them other than by the script's own GetComponent<T>() (which the scan below reads):
    // from another object (the camera's), from children (the menu's mask), or a canvas with no code.
    private static readonly Dictionary<Type, Type[]> Companions = new Dictionary<Type, Type[]>
    {
        { typeof(LayerCanvas), new[] { typeof(Canvas) } },
        { typeof(Camera), new[] { typeof(PostProcessing), typeof(UnityEngine.U2D.PixelPerfectCamera) } },
        { typeof(ScrollingMenu), new[] { typeof(UnityEngine.UI.Mask) } },
        { typeof(Explosion), new[] { typeof(BoxCollider2D) } }, // Explosion.Initialize: the blast's area
    };

    // Arrays that the game's code reads a number of elements from: they get that many placeholders.
    private static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        { "MainMenuCalsatiaArt.images", 1 }, { "MultiTextMenuOption.texts", 1 },
        { "PatchNotesDisplay.patchNotesFiles", 1 },
        { "MenuCursor.cursorSprites", 1 }, // SpriteUtils.GetPlayerSlotSprite falls back to the first
        { "WorldTypeInfo.skyInfos", 1 }, // SkyManager.GetSkyInfo cycles through them
        { "PlayerInfo.palettes", 8 }, // CalsatiaInfo.freePalettes (4), then one for each of UnlocksManager.PaletteUnlockCosts
        { "EnemyCodexMenu.entries", 1 }, // EnemyCodexMenu.Initialize starts the rows from the first entry
        { "TutorialPage.texts", 8 }, // TutorialPage.InitializeTexts writes up to texts[7]
        { "CalsatiaInfo.formsInfo", 2 }, // ModuleManager.InitializeCalsatiaModules: a humanoid and a beast form
        { "Heart.heartSprites", 5 }, // Heart.SetHealth: a sprite a quarter, 0 to 4
        { "PlanetaryShield.electricityPrefabs", 1 }, // PlanetaryShield.GetElectricityPrefab picks one by coverage
        { "FreeModuleSelectCursor.passiveModuleCursorSprites", 1 }, // SpriteUtils.GetPlayerSlotSprite falls back to the first
    };

    // Fields that hold a prefab though not named so, or whose prefab the game's code gets more
    // engine components from than its type brings: those components.
    private static readonly Dictionary<string, Type[]> PrefabFields = new Dictionary<string, Type[]>
    {
        { "SpaceshipPlayersManager.calsatiaSelectPlayer", new Type[0] },
        { "SkyManager.skyPrefab", new[] { typeof(SpriteRenderer) } },
    };

    // Arrays that the game's code looks its entries up in by an enum field: one entry (a prefab of
    // its own, where a component) a value of that enum but the default (0, which stands for none),
    // with that field set.
    private static readonly Dictionary<string, string> Keyed = new Dictionary<string, string>
    {
        { "ModuleManager.activeModulePrefabs", "moduleType" }, // ModuleManager.GetActiveModulePrefab
        { "ModuleManager.passiveModulePrefabs", "moduleType" }, // ModuleManager.GetPassiveModulePrefab
        { "AchievementsManager.achievementIcons", "achievement" },
        { "MusicManager.soundtrack", "music" }, // MusicManager.PlayMusic
        { "WorldManager.worldTypes", "worldType" }, // WorldManager.GetWorldInfo
        { "PlayerInfoManager.calsatiaInfos", "type" }, // CalsatiaSelectMenu: a column each
        { "PlayerInfoManager.pilotInfos", "type" }, // CalsatiaSelectPlayer.OnCalsatiaHighlighted
        { "StageInfoManager.stages", "type" }, // StageSceneManager.Initialize
        { "TutorialManager.tutorials", "tutorial" }, // TutorialManager.GetTutorialPage: page 0 each
        { "MapRenderer.terrainTiles", "terrainType" }, // MapRenderer.CreateMapTile
        { "MapRenderer.pathTiles", "pathType" }, // MapRenderer.CreateTilePathVisuals
    };

    // Keyed arrays that hold only the values the game's code looks up in them: the values that pass.
    private static readonly Dictionary<string, Func<object, bool>> KeyedValues = new Dictionary<string, Func<object, bool>>
    {
        { "ModuleManager.activeModulePrefabs", GameRule("ModuleEnumExtensionMethods", "IsActive") }, // ModuleManager.GetModulePrefab
        { "ModuleManager.passiveModulePrefabs", GameRule("ModuleEnumExtensionMethods", "IsPassive") },
        // ControlsFromPause's pages are other tutorials' (TutorialManager.GetTutorialPage), and the codex lists
        // every other type that has pages (TutorialManager.ShowTutorialInCodex), so each of those needs a name
        // (ShowTutorialCommand.GetTutorialName): the ones the default language leaves unnamed have no pages, but for
        // the two that the map pops up when a stage or the exit ship lands (MapSceneManager.SpawnStageCoroutine).
        { "TutorialManager.tutorials", v => !new HashSet<TutorialType> { TutorialType.ControlsFromPause, TutorialType.Controls,
            TutorialType.GenericGamepadControls }.Contains((TutorialType)v) },
    };

    // Keyed arrays whose enum has no value that stands for none: an entry for 0 too.
    private static readonly HashSet<string> KeyedFromZero = new HashSet<string> { "MapRenderer.pathTiles" };

    /// <summary>One of the game's own tests of an enum value (its extension classes are internal).</summary>
    private static Func<object, bool> GameRule(string type, string method)
    {
        MethodInfo rule = typeof(BaseManager).Assembly.GetType(type).GetMethod(method, BindingFlags.Public | BindingFlags.Static);
        return value => (bool)rule.Invoke(null, new[] { value });
    }

    // Scene objects that the scene's scripts all reference under one field name: one a scene
    // (the main camera, that CameraManager and PixelPerfectCameraManager both drive).
    private static readonly HashSet<Type> OnePerScene = new HashSet<Type> { typeof(Camera) };
    private static readonly Dictionary<string, Component> SceneObjects = new Dictionary<string, Component>();

    // Fields of a prefab that the game's code sets itself when it makes an instance: left empty.
    private static readonly HashSet<string> SetByCode = new HashSet<string>
    {
        "CalsatiaSelectMenu.cursors", // SpaceshipSceneManager.CreateCalsatiaSelectMenu
        "ModuleMenu_Storage.cursors", "ModuleMenu_Player.cursors", "ModuleMenu_Shop.cursors", // ModuleMenuManager.CreateMenus
        "MultiplayerMenuCursors.defaultMenu", "MultiplayerMenuCursors.exitMenu", // ModuleMenuManager.CreateMenus, SpaceshipSceneManager.CreateCalsatiaSelectMenu
    };

    // Serialized values that the scenes and prefabs set and the game's code can't run without.
    private static readonly Dictionary<string, object> Values = new Dictionary<string, object>
    {
        { "SinglePlayerMenu.columns", 1 },
        // The red palette is one to unlock (UnlocksAchievementsChecker.OnCalsatiaColorUnlocked): the first after the free ones.
        { "CalsatiaInfo.redPaletteIndex", 4 },
        // A player's hearts (PlayerState.GetMaxHearts): the five that PlayerState.Initialize's comment counts with.
        { "PlayerInfo.baseHearts", 5 },
        // The credits rise a unit a second, faster while a button is held (GameCredits.RollCreditsCoroutine).
        { "GameCredits.normalScrollSpeed", 1f }, { "GameCredits.fastScrollSpeed", 4f },
        // The party's turns a tile by the connection's kind (MapPlayer.GetMovementCost): every kind is listed
        // (GetCheapestConnection asks each); water costs more than the underwater module's 1, as hard ground and lava do.
        { "MapPlayer.navigation", new[] { MapNavEnum.Default, MapNavEnum.EasyTerrain, MapNavEnum.Road, MapNavEnum.HardTerrain, MapNavEnum.Water, MapNavEnum.Lava }
            .Select(nav => new MapNavCost { type = nav, cost = nav <= MapNavEnum.Road && nav != MapNavEnum.HardTerrain ? 1 : 2 }).ToArray() },
    };

    // Names of blank assets that the game's code reads: an audio clip's name holds the track's
    // author and title as its third and fourth " - " parts (PlayMusicTrackCommand).
    private static readonly Dictionary<Type, string> AssetNames = new Dictionary<Type, string>
    {
        { typeof(AudioClip), "Silence - 0 - Blank - Silence" },
    };

    // The prefab that stands for a field of an abstract type: the named type, else the first
    // concrete type of the game that derives from it.
    private static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type>
    {
        { typeof(BaseMenuOption), typeof(TextMenuOption) },
        { typeof(BasePlayer), typeof(CalsatiaSelectPlayer) },
    };

    // Fields of an abstract type whose prefab is a given concrete type.
    private static readonly Dictionary<string, Type> FieldTypes = new Dictionary<string, Type>
    {
        { "MainMenuManager.mainMenuPrefab", typeof(MainMenu) },
    };

    private static readonly Dictionary<Type, List<Type>> CodeCompanions = new Dictionary<Type, List<Type>>();
    // Companions that the code gets in children: a child object carries them.
    private static readonly HashSet<Type> ChildCompanions = new HashSet<Type>();

    /// <summary>
    /// The engine components that a script's own code gets with GetComponent&lt;T&gt;(), and the
    /// game's components that it gets with SafeBehaviour's required GetComponent(InChildren)&lt;T&gt;() (which
    /// logs them as missing), or that it uses from SafeBehaviour's optional lookups, read from the
    /// calls and fields in its methods' bodies: the prefab in the scene would have carried them.
    /// </summary>
    private static List<Type> GetCodeCompanions(Type type)
    {
        if (CodeCompanions.TryGetValue(type, out List<Type> found))
        {
            return found;
        }
        found = new List<Type>();
        // SafeBehaviour's own lookups are optional: they look for what a script may carry.
        for (Type t = type; t != null && t != typeof(SafeBehaviour) && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
        {
            foreach (MethodBase method in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Cast<MethodBase>().Concat(t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                byte[] il = method.GetMethodBody()?.GetILAsByteArray();
                for (int i = 0; il != null && i + 4 < il.Length; i++)
                {
                    if (il[i] == 0x7B)
                    {
                        // SafeBehaviour's optional lookups that the script's own code then uses (e.g. _renderer).
                        FieldInfo field;
                        try
                        {
                            field = t.Module.ResolveField(BitConverter.ToInt32(il, i + 1), t.GetGenericArguments(), method.IsGenericMethod ? method.GetGenericArguments() : null);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        if (field.DeclaringType == typeof(SafeBehaviour) && typeof(Component).IsAssignableFrom(field.FieldType)
                            && field.FieldType != typeof(RectTransform) && !found.Contains(field.FieldType))
                        {
                            found.Add(field.FieldType);
                        }
                        continue;
                    }
                    if (il[i] != 0x28 && il[i] != 0x6F)
                    {
                        continue;
                    }
                    MethodBase called;
                    try
                    {
                        called = t.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1), t.GetGenericArguments(), method.IsGenericMethod ? method.GetGenericArguments() : null);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    // SafeBehaviour's required GetComponentInChildren<T>() too: the prefab carries it (on itself, here).
                    bool inChildren = called is MethodInfo children && children.Name == "GetComponentInChildren" && children.DeclaringType == typeof(SafeBehaviour);
                    if (called is MethodInfo info && info.IsGenericMethod && (info.Name == "GetComponent" || inChildren))
                    {
                        Type component = info.GetGenericArguments()[0];
                        bool required = (component.Assembly == typeof(Component).Assembly && !inChildren)
                            || (component.Assembly == typeof(SafeBehaviour).Assembly && info.DeclaringType == typeof(SafeBehaviour) && info.GetParameters().Length == 0);
                        if (required && typeof(Component).IsAssignableFrom(component)
                            && !component.IsAbstract && component != typeof(Transform) && component != typeof(RectTransform) && !found.Contains(component))
                        {
                            found.Add(component);
                            if (inChildren)
                            {
                                ChildCompanions.Add(component);
                            }
                        }
                    }
                }
            }
        }
        CodeCompanions[type] = found;
        return found;
    }

    // The game's components being added with their companions, so that two that need each other are added once.
    private static readonly HashSet<(GameObject, Type)> Adding = new HashSet<(GameObject, Type)>();

    private static Component AddWithCompanions(GameObject go, Type type)
    {
        Adding.Add((go, type));
        foreach (Type companion in GetCodeCompanions(type))
        {
            if (go.GetComponents<Component>().All(c => c.GetType() != companion) && !Adding.Contains((go, companion)))
            {
                if (companion.Assembly == typeof(Component).Assembly)
                {
                    go.AddComponent(companion);
                }
                else if (ChildCompanions.Contains(companion))
                {
                    if (!go.GetComponentsInChildren<Component>(true).Any(c => companion.IsInstanceOfType(c)))
                    {
                        Fill(AddWithCompanions(Child(go.GetComponent<Transform>(), companion.Name).gameObject, companion), 0, new HashSet<Type> { companion });
                    }
                }
                else
                {
                    Fill(AddWithCompanions(go, companion), 0, new HashSet<Type> { companion });
                }
            }
        }
        for (Type t = type; t != null; t = t.BaseType)
        {
            if (Companions.TryGetValue(t, out Type[] companions))
            {
                foreach (Type companion in companions)
                {
                    go.AddComponent(companion);
                }
            }
        }
        Adding.Remove((go, type));
        Component added = go.AddComponent(type);
        if (added is UnityEngine.UI.Text text)
        {
            // The editor gives every new text the built-in font (TextPaginator measures with it).
            text.font = (Font)Asset(typeof(Font), () => New(typeof(Font)));
        }
        return added;
    }

    private static Type ConcreteType(Type type)
    {
        if (!type.IsAbstract)
        {
            return type;
        }
        if (!Concrete.TryGetValue(type, out Type concrete))
        {
            concrete = type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t)).OrderBy(t => t.Name).FirstOrDefault();
            Concrete[type] = concrete;
        }
        return concrete;
    }

    /// <summary>A live scene object holding a component of type T, its references filled.</summary>
    public static T Add<T>(GameObject owner) where T : Component
    {
        return (T)Add(owner, typeof(T));
    }

    public static Component Add(GameObject owner, Type type)
    {
        Component component = AddWithCompanions(owner, type);
        Fill(component, 0, new HashSet<Type> { type });
        return component;
    }

    /// <summary>Fills the serialized fields of an object that the builder left empty.</summary>
    public static void Fill(object target, int depth, HashSet<Type> path)
    {
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!IsSerialized(field) || SetByCode.Contains(target.GetType().Name + "." + field.Name))
                {
                    continue;
                }
                string name = type.Name + "." + field.Name;
                if (Values.TryGetValue(name, out object set))
                {
                    field.SetValue(target, set);
                }
                if (!IsEmpty(field.GetValue(target)))
                {
                    continue;
                }
                object value;
                if (Keyed.TryGetValue(name, out string keyField))
                {
                    value = KeyedArray(field.FieldType.GetElementType(), name, keyField, target as Component, depth, path);
                }
                else if (PrefabFields.TryGetValue(name, out Type[] extras))
                {
                    value = Prefab(field.FieldType, name, extras, path);
                }
                else if (Lengths.TryGetValue(name, out int length))
                {
                    var array = Array.CreateInstance(field.FieldType.GetElementType(), length);
                    for (int i = 0; i < length; i++)
                    {
                        array.SetValue(Make(field.FieldType.GetElementType(), field.Name, target as Component, depth, path), i);
                    }
                    value = array;
                }
                else
                {
                    value = Make(FieldTypes.TryGetValue(name, out Type fieldType) ? fieldType : field.FieldType, field.Name, target as Component, depth, path);
                }
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }
    }

    /// <summary>One entry a value of the key field's enum, each a new object.</summary>
    private static Array KeyedArray(Type elementType, string name, string keyField, Component owner, int depth, HashSet<Type> path)
    {
        FieldInfo key = elementType.GetField(keyField);
        object[] values = Enum.GetValues(key.FieldType).Cast<object>().Distinct().Where(v => Convert.ToInt64(v) != 0 || KeyedFromZero.Contains(name))
            .Where(v => !KeyedValues.TryGetValue(name, out Func<object, bool> include) || include(v)).ToArray();
        Array array = Array.CreateInstance(elementType, values.Length);
        for (int i = 0; i < values.Length; i++)
        {
            object entry = typeof(ScriptableObject).IsAssignableFrom(elementType) ? NewAsset(elementType, depth, path)
                : typeof(Component).IsAssignableFrom(elementType) ? Prefab(elementType, name + "." + values[i], new Type[0], path)
                : Make(elementType, values[i].ToString(), owner, depth, path);
            key.SetValue(entry, values[i]);
            array.SetValue(entry, i);
        }
        return array;
    }

    private static bool IsSerialized(FieldInfo field)
    {
        if (field.IsInitOnly || field.IsLiteral || field.IsNotSerialized || field.IsDefined(typeof(NonSerializedAttribute)))
        {
            return false;
        }
        return field.IsPublic || field.IsDefined(typeof(SerializeField));
    }

    private static bool IsEmpty(object value)
    {
        return value == null || (value is Object unityObject && unityObject == null);
    }

    private static object Make(Type type, string fieldName, Component owner, int depth, HashSet<Type> path)
    {
        if (type == typeof(string))
        {
            return "";
        }
        if (type.IsArray)
        {
            if (type.GetArrayRank() != 1)
            {
                return null;
            }
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (type == typeof(GameObject))
        {
            return depth < MaxDepth ? Child(owner, fieldName).gameObject : null;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return MakeComponent(type, fieldName, owner, depth, path);
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
        {
            return Asset(type, () => NewAsset(type, depth, path));
        }
        if (typeof(Object).IsAssignableFrom(type))
        {
            return type.IsAbstract ? null : Asset(type, () => New(type));
        }
        if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
            && type.GetConstructor(Type.EmptyTypes) != null && depth < MaxDepth)
        {
            object value = Activator.CreateInstance(type);
            Fill(value, depth + 1, path);
            return value;
        }
        return null;
    }

    private static ScriptableObject NewAsset(Type type, int depth, HashSet<Type> path)
    {
        ScriptableObject asset = ScriptableObject.CreateInstance(type);
        Fill(asset, depth + 1, new HashSet<Type>(path) { type });
        return asset;
    }

    private static Object New(Type type)
    {
        if (type == typeof(Sprite))
        {
            return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        }
        if (type == typeof(TextAsset))
        {
            // A title line over one line of text: the patch notes read a title and show at least a page
            // (PatchNotes, PatchNotesDisplay.OnPageSelected).
            return new TextAsset("TextAsset\nTextAsset");
        }
        if (type == typeof(AudioClip))
        {
            // One second of silence.
            return AudioClip.Create("Silence", 44100, 1, 44100, false);
        }
        if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
        {
            return (Object)Activator.CreateInstance(type, true);
        }
        ConstructorInfo constructor = type.GetConstructors()[0];
        return (Object)constructor.Invoke(Array.ConvertAll(constructor.GetParameters(), p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null));
    }

    private static Object Asset(Type type, Func<Object> create)
    {
        if (!Assets.TryGetValue(type, out Object asset) || asset == null)
        {
            asset = create();
            asset.name = AssetNames.TryGetValue(type, out string name) ? name : type.Name;
            Assets[type] = asset;
        }
        return asset;
    }

    private static Component MakeComponent(Type type, string fieldName, Component owner, int depth, HashSet<Type> path)
    {
        type = type.IsInterface ? null : ConcreteType(type);
        if (type == null || type.IsAbstract || type.IsInterface || depth >= MaxDepth || path.Contains(type))
        {
            return null;
        }
        if (type == typeof(Transform) || type == typeof(RectTransform))
        {
            return Child(owner, fieldName);
        }
        var deeper = new HashSet<Type>(path) { type };
        string sceneObject = type.Name + " " + fieldName;
        if (OnePerScene.Contains(type) && owner != null && SceneObjects.TryGetValue(sceneObject, out Component shared) && shared != null)
        {
            return shared;
        }
        if (fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || owner == null)
        {
            return Prefab(type, type.FullName, new Type[0], path);
        }
        Transform child = Child(owner, fieldName);
        Component component = AddWithCompanions(child.gameObject, type);
        if (OnePerScene.Contains(type))
        {
            SceneObjects[sceneObject] = component;
        }
        Fill(component, depth + 1, deeper);
        return component;
    }

    /// <summary>A prefab of the type, its references filled (the same one for each key).</summary>
    public static Component Prefab(Type type, string key)
    {
        return Prefab(type, key, new Type[0], new HashSet<Type>());
    }

    /// <summary>A prefab of its own for each key, with the extra engine components.</summary>
    private static Component Prefab(Type type, string key, Type[] extras, HashSet<Type> path)
    {
        type = ConcreteType(type);
        if (!Prefabs.TryGetValue(key, out Component prefab) || prefab == null)
        {
            GameObject go = EngineLoop.CreatePrefab(type.Name);
            go.AddComponent<RectTransform>();
            foreach (Type extra in extras)
            {
                go.AddComponent(extra);
            }
            prefab = AddWithCompanions(go, type);
            Prefabs[key] = prefab;
            Fill(prefab, 0, new HashSet<Type>(path) { type });
        }
        return prefab;
    }

    private static Transform Child(Component owner, string fieldName)
    {
        var go = new GameObject(fieldName, typeof(RectTransform));
        if (owner != null)
        {
            go.transform.SetParent(owner.transform, false);
        }
        return go.transform;
    }
}
