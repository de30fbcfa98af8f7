/*
 * Marks a class, struct, enum or field with the UI panel type used for that config data and an
 * optional resource path, at most once per target.
 */
using System;
using UnityEngine;

/// <summary>
/// 对应CD的UI面板
/// </summary>
[AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Struct |
                    AttributeTargets.Enum |
                    AttributeTargets.Field,
                    AllowMultiple = false)]
public class CDPanelAttribute : Attribute
{
    //CD对应UI面板的类型
    public Type panelType;
    //资源相对路径
    public string resPath;

    /// <summary>
    /// When resPath is omitted it stays an empty string.
    /// </summary>
    public CDPanelAttribute(Type panelType, string resPath = "")
    {
        this.panelType = panelType;
        this.resPath = resPath;
    }
}
