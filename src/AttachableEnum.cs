/*
 * Kinds of object something can attach to, spaced by hundreds.
 */
using System.ComponentModel.Design;

/// <summary>
/// 可攀爬对象分类
/// </summary>
public enum AttachableEnum {
    None = 0,
    Ground = 100,
    Actor = 200,
    Structure = 300
}
