// The start's scene data for what follows a stage: the credits, the spaceship's next-world menus and
// the install stages. Kept apart from Scenes.cs, which calls Setup.
using System.Collections.Generic;
using UnityEngine;

public static class AfterStageScenes
{
    /// <summary>The scene data of a manager that these jobs read from its prefabs.</summary>
    public static void Setup(Component component)
    {
        if (component is ModuleMenuManager menus)
        {
            // The spaceship's shop (the other module menus' grids are the map's, Boot/MapScenes.cs), every cell
            // an option, as the storage's it links to: Repair and three to buy (ModuleMenu_Shop.Initialize), then Sell.
            var shop = ScriptableObject.CreateInstance<MenuDefinition>();
            shop.totalSize = new Vector2i(5, 1);
            shop.areas = new[]
            {
                new MenuArea { name = "Buy", position = Vector2i.zero, size = new Vector2i(4, 1) },
                new MenuArea { name = "Sell", position = new Vector2i(4, 0), size = Vector2i.one },
            };
            menus.moduleMenuShopPrefab.definition = shop;
            // The module menus' cursors hold modules (ModuleMenuManager.GetModuleCursor).
            if (!(menus.cursorsPrefab.cursorPrefab is ModuleCursor))
            {
                menus.cursorsPrefab = (MultiplayerMenuCursors)Placeholders.Prefab(typeof(MultiplayerMenuCursors), "ModuleMenuManager.cursorsPrefab");
                menus.cursorsPrefab.cursorPrefab = (MenuCursor)Placeholders.Prefab(typeof(ModuleCursor), typeof(ModuleCursor).FullName);
            }
            // The confirmation that a purchase asks for moves a cursor of its own over the menu that
            // asked, which stays open: only its cursor is held (MultiPlayerConfirmMenu.TransitionFrom, OnConfirmation).
            MultiPlayerConfirmMenu confirm = menus.cursorsPrefab.confirmMenuPrefab;
            if (confirm.cursors == null)
            {
                OwnCursors(confirm, typeof(MenuCursor));
                confirm.disablePreviousMenu = false;
            }
        }
        if (component is ModuleInstallSceneManager install)
        {
            // The free module choice's cursors start on it and are its own kind (FreeModuleUI.InitializePlayer).
            OwnCursors(install.freeModuleUIPrefab.selectMenu, typeof(FreeModuleSelectCursor));
        }
    }

    /// <summary>A menu prefab's own cursors (a child), that start on the menu and ask no confirmation.</summary>
    private static void OwnCursors(MultiPlayerMenu menu, System.Type cursor)
    {
        if (menu.cursors == null)
        {
            var go = new GameObject("cursors", typeof(RectTransform));
            go.transform.SetParent(menu.transform, false);
            menu.cursors = Placeholders.Add<MultiplayerMenuCursors>(go);
        }
        menu.cursors.cursorPrefab = (MenuCursor)Placeholders.Prefab(cursor, cursor.FullName);
        menu.cursors.confirmMenuPrefab = null;
        menu.cursors.defaultMenu = menu;
    }

    /// <summary>The printout's lines for these jobs: each player's hearts and module slots, the storage and the shop.</summary>
    public static IEnumerable<string> StatusLines(GameState state)
    {
        foreach (PlayerState player in state.PlayerStates)
        {
            if (player.calsatiaType != CalsatiaType.Unknown)
            {
                yield return "Player " + player.playerSlot + " hearts " + player.GetMaxHearts() + "; modules: "
                    + Slots(player.GetCalsatiaFormModules(0).activeModules) + " | " + Slots(player.GetCalsatiaFormModules(0).passiveModules) + "; "
                    + Slots(player.GetCalsatiaFormModules(1).activeModules) + " | " + Slots(player.GetCalsatiaFormModules(1).passiveModules);
            }
        }
        if (state.PlayerStates.Count > 0)
        {
            yield return "Storage: " + Slots(state.ModuleStorage);
        }
        if (state.ShopBuyModules != null)
        {
            yield return "Shop: " + Slots(state.ShopBuyModules);
        }
    }

    private static string Slots(ModuleSlot[] slots)
    {
        return string.Join(", ", System.Array.ConvertAll(slots, slot => slot.IsEmpty() ? "-" : slot.GetModule().ToString()));
    }
}
