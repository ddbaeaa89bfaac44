using UnityEngine;

/// <summary>
/// Serializable so its fields can be set in the Inspector.
/// </summary>
[System.Serializable]
// 折叠三明治 数据
public class FoldSandwichData
{
    // 主要被折叠的GameObject
    public GameObject objMain;

    // 折叠的设置点
    public GameObject objSet;
}
