/*
 * Base component for the hero and weapon draw controllers. HudNewLottery calls Init with itself,
 * then CreateItems and CreateLotteryData on first setup, UpdateItems and UpdateColor on refreshes,
 * and ReturnToPool on close. Subclasses read the shared draw data from LotteryPoolManager.
 */
using UnityEngine;
using PG;
using Newtonsoft.Json;
/// <summary>
/// 侠客与武器招募条目父类
/// </summary>
public abstract class LotteryAbstract : MonoBehaviour,ILottery
{
    protected HudNewLottery manager;
    /// <summary>
    /// Resource folder built from the Hud resource type and the HudNewLottery hud name.
    /// </summary>
    public readonly string Prefab_PATH = ResourceType.Hud.ToString() + "/$" + HudType.HudNewLottery.ToString() + "/";
    public bool isInit = false;
    /// <summary>
    /// 当前完成十次抽卡的下标
    /// </summary>
    protected int index = 0;
    protected LOTTERYDRAW_TYPE type;
    public LOTTERYDRAW_TYPE Type
    {
        get { return type; }
    }


    protected LotteryDrawData lotteryData
    {
        get { return Singleton<LotteryPoolManager>.Instance.LotteryData; }
    }
    protected Vector3 startPos = Vector3.zero;
    public abstract void UpdateItems();
    public abstract void UpdateColor();
    public abstract void CreateItems();

    public virtual void Init(HudNewLottery _mamager)
    {
        manager = _mamager;
    }
    
    public virtual void CreateLotteryData()
    {
       
    }

    public virtual void ReturnToPool()
    {
        
    }
}
