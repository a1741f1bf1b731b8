/*
 * Level editor node for one spawn group: Init stores its spawner data and names it by its
 * position.
 */
using UnityEngine;

/// <summary>
/// 关卡编辑：一波中的一个刷怪组，名字"Group_序号"决定刷怪顺序
/// </summary>
public class LevelGroupEditItem : MonoBehaviour
{
    public CharacterSpawnerData SpawnerData;

    public void Init(CharacterSpawnerData spawnerData, LevelWaveEditItem manager)
    {
        SpawnerData = spawnerData;
        // 加入GroupItems之前调用，序号就是它在本波中的位置
        name = "Group_" + manager.GroupItems.Count;
    }
}
