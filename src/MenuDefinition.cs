/*
 * Asset holding a menu grid's total size and its named areas. ModuleMenu_Player reads the areas as
 * pairs per form, active first and then passive.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Calsatias/Menu Definition")]
public class MenuDefinition : ScriptableObject
{
    public Vector2i totalSize;

    [ArrayElementTitle("name")]
    public MenuArea[] areas;
}
