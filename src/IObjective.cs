using UnityEngine;

/// <summary>
/// Something the players must destroy to clear a stage; shown with an icon in the kills display and the
/// offscreen radar.
/// </summary>
public interface IObjective : IBounded {
    EntityEnum GetEntityEnum();
    int GetHealth();
    int GetMaxHealth();
    bool IsObjective();
    bool IsElite();
    bool IsBoss();
    Sprite GetIcon();
    Material GetIconPalette();
    int GetIconOrder();
}
