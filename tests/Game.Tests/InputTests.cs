using Rewired;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's input code over the Rewired stand-in: a gamepad press reaching PlayerInput as the
/// game action, and a remap of the binding rows that InputMappingCommand shows.
/// </summary>
[Collection("Engine")]
public class InputTests
{
    [Fact]
    public void PressedGamepadButtonReachesPlayerInputAsItsAction()
    {
        EngineLoop.Reset();
        // Made before the pad is plugged in, so its controller refresh needs no display preferences.
        var input = new PlayerInput(InputMethodEnum.Gamepad1);
        Joystick pad = ReInput.controllers.ConnectJoystick();

        pad.SetButton(Joystick.FaceButtonDown, true);
        EngineLoop.RunFrame();
        input.Update();
        Assert.NotNull(input.FindButtonChange(InputActionEnum.Jump, true, false));
        Assert.NotNull(input.FindButtonChange(InputActionEnum.Accept, true, false));
        Assert.Null(input.FindButtonChange(InputActionEnum.Melee, true, false));
        Assert.True(input.IsButtonHeld(InputActionEnum.Jump));
        Assert.True(input.IsAnyButtonDown());

        // Held: no second press is queued; let go: the release is.
        input.ClearQueue();
        EngineLoop.RunFrame();
        input.Update();
        Assert.Null(input.FindButtonChange(InputActionEnum.Jump, true, false));
        pad.SetButton(Joystick.FaceButtonDown, false);
        pad.SetAxis(Joystick.LeftStickX, -0.9f);
        EngineLoop.RunFrame();
        input.Update();
        Assert.NotNull(input.FindButtonChange(InputActionEnum.Jump, false, false));
        Assert.False(input.IsButtonHeld(InputActionEnum.Jump));
        Assert.Equal(new Vector2i(-1, 0), input.GetAxes());

        // The second gamepad player has no pad, so the first pad's press is not its.
        var second = new PlayerInput(InputMethodEnum.Gamepad2);
        pad.SetButton(Joystick.FaceButtonLeft, true);
        EngineLoop.RunFrame();
        second.Update();
        input.Update();
        Assert.Null(second.FindButtonChange(InputActionEnum.Melee, true, false));
        Assert.NotNull(input.FindButtonChange(InputActionEnum.Melee, true, false));
    }

    [Fact]
    public void RemapChangesWhichButtonFiresTheAction()
    {
        EngineLoop.Reset();
        new EnglishLocalizer().Localize();
        var input = new PlayerInput(InputMethodEnum.Gamepad1);
        Joystick pad = ReInput.controllers.ConnectJoystick();
        new GameObject("Rewired Input Manager").AddComponent<InputManager>();
        Assert.True(ReInput.isReady);

        // The map and rows that the remapping menu builds for the pad.
        ControllerMap map = InputUtils.GetControllerMap(InputMethodEnum.Gamepad1);
        var jumpRow = new InputMappingCommand(RewiredConsts.Action.Jump, AxisRange.Full, null, map);
        var meleeRow = new InputMappingCommand(RewiredConsts.Action.Melee, AxisRange.Full, null, map);
        Assert.NotEqual(string.Empty, jumpRow.GetText(2));
        Assert.NotEqual(string.Empty, meleeRow.GetText(2));
        ActionElementMap jumpBinding = InputUtils.GetBoundButton(InputMethodEnum.Gamepad1, RewiredConsts.Action.Jump);
        Assert.Equal(Joystick.FaceButtonDown, jumpBinding.elementIdentifierId);

        // The menu's listen (InputMappingMenu.StartListening), answering the conflict as it does for
        // an action the player may rebind.
        var mapper = new InputMapper();
        mapper.options.timeout = 5f;
        InputMapper.ConflictFoundEventData conflict = null;
        ActionElementMap mapped = null;
        bool stopped = false;
        mapper.ConflictFoundEvent += data =>
        {
            conflict = data;
            data.responseCallback(InputMapper.ConflictResponse.Replace);
        };
        mapper.InputMappedEvent += data => mapped = data.actionElementMap;
        mapper.StoppedEvent += data => stopped = true;
        mapper.Start(new InputMapper.Context
        {
            actionId = RewiredConsts.Action.Jump, controllerMap = map, actionRange = AxisRange.Full, actionElementMapToReplace = jumpBinding
        });
        EngineLoop.RunFrame();
        pad.SetButton(Joystick.FaceButtonLeft, true);
        EngineLoop.RunFrame();
        pad.SetButton(Joystick.FaceButtonLeft, false);
        EngineLoop.RunFrame();

        Assert.NotNull(conflict);
        Assert.False(conflict.isProtected);
        Assert.Equal(RewiredConsts.Action.Melee, conflict.conflicts[0].action.id);
        Assert.Equal(RewiredConsts.Action.Jump, mapped.actionId);
        Assert.True(stopped);

        // The rows now read the new bindings: Jump is bound, Melee lost its button.
        jumpRow.Refresh();
        meleeRow.Refresh();
        Assert.NotEqual(string.Empty, jumpRow.GetText(2));
        Assert.Equal(string.Empty, meleeRow.GetText(2));
        Assert.Equal(Joystick.FaceButtonLeft, InputUtils.GetBoundButton(InputMethodEnum.Gamepad1, RewiredConsts.Action.Jump).elementIdentifierId);

        // The old button no longer jumps; the new one does.
        input.ClearQueue();
        pad.SetButton(Joystick.FaceButtonDown, true);
        EngineLoop.RunFrame();
        input.Update();
        Assert.Null(input.FindButtonChange(InputActionEnum.Jump, true, false));
        pad.SetButton(Joystick.FaceButtonDown, false);
        pad.SetButton(Joystick.FaceButtonLeft, true);
        EngineLoop.RunFrame();
        input.Update();
        Assert.NotNull(input.FindButtonChange(InputActionEnum.Jump, true, false));
        Assert.Null(input.FindButtonChange(InputActionEnum.Melee, true, false));
    }
}
