/*
 * Serializable per-map wave info for the level editor, kept in three parallel lists; Clone copies
 * each list so that editing the copy leaves the source unchanged.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡编辑：一张地图上的波次信息（地图 Id、每波刷怪点 Id 串、每波 X 移动范围串）。
/// </summary>
[System.Serializable]
public class LevelSceneInfo
{
    public List<int> MapId = new List<int>();
    public List<string> RoundSpawnerIdLst = new List<string>();
    public List<string> RoundMoveRangeXLst = new List<string>();

    public LevelSceneInfo Clone()
    {
        LevelSceneInfo info = new LevelSceneInfo();
        info.MapId = new List<int>(MapId);
        info.RoundSpawnerIdLst = new List<string>(RoundSpawnerIdLst);
        info.RoundMoveRangeXLst = new List<string>(RoundMoveRangeXLst);
        return info;
    }
}
