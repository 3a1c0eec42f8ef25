/// <summary>
/// Before base.Start() runs, adds the visual settings options in a fixed order: language, CRT mode,
/// damage numbers, screen shake and flash intensity sliders, warning colour, then Back. The
/// language command receives the root menu from GetRootMenu. Unless the menu was reached from the
/// main menu, that command is wrapped in a DisabledCommand that shows the main-menu-only message.
/// </summary>
public class VisualOptionsMenu : SubMenu {

    public BaseMenuOption optionPrefab;

    public BaseMenuOption doubleTextOptionPrefab;

    public SliderMenuOption sliderOptionPrefab;

    protected override void Start() {
        bool fromMainMenu = IsFromMainMenu();
        ICommand languageCommand = new ChangeLanguageCommand(GetRootMenu());
        ICommand command = fromMainMenu ?
            languageCommand :
            new DisabledCommand(languageCommand, MenuStrings.CanOnlyChangeFromMainMenu);
        AddOptionFromPrefab(doubleTextOptionPrefab, command);

        AddOptionFromPrefab(doubleTextOptionPrefab, new CRTModeCommand());
        AddOptionFromPrefab(doubleTextOptionPrefab, new EnableDamageNumbersCommand());
        AddOptionFromPrefab(sliderOptionPrefab, new ScreenShakeCommand());
        AddOptionFromPrefab(sliderOptionPrefab, new FlashIntensityCommand());
        AddOptionFromPrefab(doubleTextOptionPrefab, new WarningColorSelectCommand());

        AddBackOption(optionPrefab);

        base.Start();
    }

    public override MenuTypeEnum GetMenuType() {
        return MenuTypeEnum.VisualOptions;
    }
}
