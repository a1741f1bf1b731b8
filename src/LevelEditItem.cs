/*
 * Level editor node for one level, holding its scene edit items.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡编辑：一个关卡，下挂各场景的编辑项
/// </summary>
public class LevelEditItem : MonoBehaviour
{
    public List<LevelSceneEditItem> LevelSceneEditItems = new List<LevelSceneEditItem>();
}
