using Rewired;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's input code over the Rewired stand-in: a gamepad press reaching PlayerInput as the
/// game action, and a remap made in the running game's controls menu.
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
    public void RemapInTheControlsMenuChangesWhichPadButtonJumps()
    {
        GameStart.ToMainMenu();
        Joystick pad = ReInput.controllers.ConnectJoystick();

        // Main menu: down to Options, opened with the pad's Accept, so that Configure Controls
        // (the first option) opens the remapping menu for this pad.
        GameStart.Press(30, "Down", "Down", "Down");
        Press(pad, Joystick.FaceButtonDown);
        Press(pad, Joystick.FaceButtonDown);
        Assert.True(Object.FindObjectOfType<InputMappingMenu>().isActiveAndEnabled);

        // Accept on the Jump row listens; the next button pressed, Melee's, becomes Jump's.
        Press(pad, Joystick.FaceButtonDown);
        Press(pad, Joystick.FaceButtonLeft);

        PlayerInput input = Managers.Input.GetInput(InputMethodEnum.Gamepad1);
        pad.SetButton(Joystick.FaceButtonLeft, true);
        EngineLoop.RunFrame();
        Assert.True(input.IsButtonHeld(InputActionEnum.Jump));
        Assert.NotNull(input.FindButtonChange(InputActionEnum.Jump, true, false));
        Assert.False(input.IsButtonHeld(InputActionEnum.Melee));
        pad.SetButton(Joystick.FaceButtonLeft, false);
        EngineLoop.RunFrames(30);

        // Back in the options menu, the old Jump button is only Accept.
        GameStart.Press(30, "Cancel");
        Assert.True(Object.FindObjectOfType<OptionsMenu>().isActiveAndEnabled);
        pad.SetButton(Joystick.FaceButtonDown, true);
        EngineLoop.RunFrame();
        Assert.True(input.IsButtonHeld(InputActionEnum.Accept));
        Assert.False(input.IsButtonHeld(InputActionEnum.Jump));
        Assert.Null(input.FindButtonChange(InputActionEnum.Jump, true, false));
    }

    private static void Press(Joystick pad, int button)
    {
        pad.SetButton(button, true);
        EngineLoop.RunFrames(Keys.HoldFrames);
        pad.SetButton(button, false);
        EngineLoop.RunFrames(30);
    }
}
