/*
 * Builds one cycle option per motor plus a back option before the base setup runs. Each command
 * pushes its value through SetValue, which stores it and reapplies every motor on the Rewired
 * player. SetInputMethod must have assigned that player before any value changes.
 */
using Rewired;


/// <summary>
/// Debug menu used to control the individual values of motors for a controller, to fine tune layered vibrations.
/// </summary>
public class VibrationTestMenu : SinglePlayerMenu
{
    public MultiTextMenuOption multiTextOptionPrefab;
    public BaseMenuOption optionPrefab;

    private Player _player;
    private float[] _values;

    protected override void Initialize()
    {
        AddOptions();

        AddOptionFromPrefab(optionPrefab, new BackCommand(this));

        base.Initialize();
    }

    public void SetInputMethod(InputMethodEnum inputMethod)
    {
        _player = ReInput.players.GetPlayer(inputMethod.GetId());
        _player.controllers.GetController(ControllerType.Joystick, 0);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Managers.Scene.SetPlayState(PlayStateEnum.Paused);
    }

    public void SetValue(int motor, float intensity)
    {
        _values[motor] = intensity;
        UpdateVibration();
    }

    public override CommandResultEnum Exit(int playerSlot)
    {
        StopVibration();

        // The scene is left in the Playing state once the menu has been hidden.
        _sceneManager.SetPlayState(PlayStateEnum.Paused);
        SetGameObjectActive(false);
        _sceneManager.SetPlayState(PlayStateEnum.Playing);

        return CommandResultEnum.Cancel;
    }

    private void AddOptions()
    {
        // The array size sets how many motor options are built and how many motors UpdateVibration
        // drives, two here.
        _values = new float[2];

        for (int i = 0; i < _values.Length; i++)
        {
            AddOptionFromPrefab(multiTextOptionPrefab, new VibrationTestCommand(this, "Motor intensity {0}", i, 0, 1, 0.1f));
        }
    }

    private void UpdateVibration()
    {
        // All motors are stopped first and then each is set again from _values, so index i always
        // drives motor i.
        _player.StopVibration();
        for (int i = 0; i < _values.Length; i++)
        {
            _player.SetVibration(i, _values[i]);
        }
    }

    private void StopVibration()
    {
        _player.StopVibration();
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.VibrationTest;
    }
}
