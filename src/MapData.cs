using UnityEngine;

/// <summary>
/// 地图格子数据
/// </summary>
public struct MapData
{
    public Vector3 pos;
    public GameObject road;
    public int eventId;
    public int id;
}

/// <summary>
/// 逻辑格子数据: 世界坐标, 地砖, 事件与格子id
/// </summary>
public struct UnitData
{
    public Vector3 pos;
    public GameObject road;
    public int eventId;
    public int id;
}
