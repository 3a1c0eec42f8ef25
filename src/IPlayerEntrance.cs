using System.Collections;
using UnityEngine;

/// <summary>
/// How a player enters the stage.
/// </summary>
public interface IPlayerEntrance {
    IEnumerator EntranceCoroutine(Vector2 position);
}
