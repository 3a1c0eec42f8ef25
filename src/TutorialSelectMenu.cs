/*
 * Before base.Start() runs, builds one option per menu-visible tutorial, then a Back option. Each
 * option shows its tutorial in MainMenu mode when the current scene is a MainMenuManager, and in
 * Pause mode otherwise.
 */
using System.Collections.Generic;

public class TutorialSelectMenu : SubMenu {

    public TextMenuOption tutorialOptionPrefab;

    public TextMenuOption menuOptionPrefab;

    protected override void Start() {
        List<TutorialType> visibleTutorials = _tutorialManager.GetMenuVisibleTutorials();
        TutorialMode mode = Managers.Scene is MainMenuManager ? TutorialMode.MainMenu : TutorialMode.Pause;

        for (int i = 0; i < visibleTutorials.Count; i++) {
            AddOptionFromPrefab(
                tutorialOptionPrefab,
                new ShowTutorialCommand(visibleTutorials[i], mode)
            );
        }

        AddBackOption(menuOptionPrefab, true);

        base.Start();
    }

    public override MenuTypeEnum GetMenuType() {
        return MenuTypeEnum.Tutorials;
    }
}
