/*
 * A singleton holds a serializable list of SpreadUINode entries, each made of four strings
 * describing one promoted game.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 推广游戏的一项
/// </summary>
[Serializable]
public class SpreadUINode
{
    public string Name;
    public string GlobalName;
    public string Sprite;
    public string Packname;
}

/// <summary>
/// 更多游戏的配置（列表在场景里填写）
/// </summary>
public class UIMoreGameConfig : Singleton<UIMoreGameConfig>
{
    public List<SpreadUINode> SpreadUIList = new List<SpreadUINode>();
}
