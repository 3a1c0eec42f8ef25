/*
 * Adds to IBounded an attach type and an offset for an attached projectile.
 */
using UnityEngine;

/// <summary>
/// 基础可攀爬对象接口
/// </summary>
public interface IAttachable : IBounded {
    Vector2 GetAttachedOffset(AttachableBullet projectile);
    AttachableEnum GetAttachableType();
}
