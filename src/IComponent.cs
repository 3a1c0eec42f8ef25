using UnityEngine;

/// <summary>
/// 基础游戏组件接口
/// </summary>
public interface IComponent {
    /// <summary>
    /// Exposes the owning GameObject for interfaces.
    /// </summary>
    GameObject GetGameObject();
}
