/*
 * A debug option that cycles through startable scenes and launches the chosen one. The list holds
 * the given scene names first, then every stage type not in the forbidden list, in enum order. The
 * starting selection is the entry for the game state's current stage type when a stage with a
 * defined type is loaded. Failing that, it is the entry whose name matches the current scene, and
 * otherwise the first entry. Confirming loads a named scene directly, or enters a stage type
 * through the debug manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class DebugSceneSelectCommand : CycleCommand
{
    /// <summary>
    /// Undefined is excluded, so every stage-type entry has a defined type and OnCommand can tell
    /// it apart from a scene-name entry.
    /// </summary>
    List<StageTypeEnum> ForbiddenScenes = new StageTypeEnum[]
    {
        StageTypeEnum.Undefined,
            StageTypeEnum.ExitSpaceship,
            StageTypeEnum.Credits,
            StageTypeEnum.CreditsFromCodex
    }.ToList();

    List<SelectableScene> _scenes = new List<SelectableScene>();
    int _sceneIndex = -1;
    public DebugSceneSelectCommand(string[] debugSceneNames)
    {
        for (int debugSceneIndex = 0; debugSceneIndex < debugSceneNames.Length; debugSceneIndex++)
        {
            _scenes.Add(new SelectableScene(debugSceneNames[debugSceneIndex]));
        }

        StageTypeEnum[] stageTypes = (StageTypeEnum[])Enum.GetValues(typeof(StageTypeEnum));
        foreach (StageTypeEnum stageType in stageTypes)
        {
            if (!ForbiddenScenes.Contains(stageType))
            {
                _scenes.Add(new SelectableScene(stageType: stageType));
            }
        }

        StageSceneManager stageSceneManager = (Managers.Scene as StageSceneManager);
        StageInfo stageInfo = stageSceneManager?.GetStage();
        // Managers.Scene may not be a StageSceneManager, in which case stageInfo is null and this
        // search is skipped.
        if (stageInfo != null && stageInfo.type != StageTypeEnum.Undefined)
        {
            // The _sceneIndex < 0 condition ends the loop at the first match.
            for (int sceneIndex = 0; sceneIndex < _scenes.Count && _sceneIndex < 0; sceneIndex++)
            {
                if (_scenes[sceneIndex].stageType == Managers.GameState.currentStageType)
                {
                    _sceneIndex = sceneIndex;
                }
            }
        }

        if (_sceneIndex < 0)
        {
            string currentSceneName = Managers.GameFlow.GetCurrentSceneName();
            for (int sceneIndex = 0; sceneIndex < _scenes.Count && _sceneIndex < 0; sceneIndex++)
            {
                // Stage-type entries have a null sceneName, so string Equals never matches them
                // and only scene-name entries can be chosen here.
                if (currentSceneName.Equals(_scenes[sceneIndex].sceneName))
                {
                    _sceneIndex = sceneIndex;
                }
            }
        }

        if (_sceneIndex < 0)
        {
            _sceneIndex = 0;
        }
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        _sceneIndex += direction;
        _sceneIndex = _sceneIndex.Loop(_scenes.Count);

        // Refreshes the option so the new selection is shown.
        RefreshOption();

        return CommandResultEnum.Ok;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        CommandResultEnum result = CommandResultEnum.Next;

        SelectableScene selectedScene = _scenes[_sceneIndex];
        // A scene name takes priority. Fail is returned only for an entry with neither a name nor
        // a type, which comes from a null element in the constructor's name array.
        if (selectedScene.sceneName != null)
        {
            Managers.GameFlow.ToNextScene(selectedScene.sceneName, StageTypeEnum.Undefined);
        }
        else if (selectedScene.stageType != StageTypeEnum.Undefined)
        {
            Managers.Debug.EnterStage(selectedScene.stageType);
        }
        else
        {
            result = CommandResultEnum.Fail;
        }

        return result;
    }

    public override string GetName()
    {
        return "Start Stage:";
    }

    public override string GetDescription(int playerSlot)
    {
        return "Start a new stage of type " + GetSelectedOption() + ".";
    }

    public override string GetSelectedOption()
    {
        return _scenes[_sceneIndex].ToString();
    }

    class SelectableScene
    {
        public string sceneName;
        public StageTypeEnum stageType;

        public SelectableScene(string sceneName = null, StageTypeEnum stageType = StageTypeEnum.Undefined)
        {
            this.sceneName = sceneName;
            this.stageType = stageType;
        }

        public override string ToString()
        {
            // Stage-type entries show the enum name, and scene-name entries show the name as
            // given.
            if (sceneName == null)
            {
                return stageType.ToString();
            }
            else
            {
                return sceneName;
            }
        }
    }
}
