/*
 * Shared state for acquisition-path HUDs: the item id, the needed count and the HUD that opened
 * it. Callers set these through SetData, which then calls the virtual UpdateUI that derived HUDs
 * fill in. While listening, a REFRESH_ITEM message for the same item id triggers another UpdateUI.
 */
using UnityEngine;

public class HudGoodsGetPathBase : HudBase
{
    /// <summary>
    /// 物品ID
    /// </summary>
    protected int _itemId;
    public int ItemId
    {
        get { return _itemId; }
    }
    /// <summary>
    /// 目标数量
    /// </summary>
    protected int _needNumber;
    public int NeedNumber
    {
        get { return _needNumber; }
    }
    /// <summary>
    /// 获取来源面板类型
    /// </summary>
    protected HudType _sourceHud;
    public HudType SourceHud
    {
        get { return _sourceHud; }
    }

    public override void Init()
    {
        base.Init();
        // Init clears the source HUD, so a reused HUD does not keep the previous caller until
        // SetData sets it again.
        _sourceHud = HudType.None;
    }

    public override void AddListener()
    {
        base.AddListener();

        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REFRESH_ITEM.ToString(), OnRefreshItem);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REFRESH_ITEM.ToString(), OnRefreshItem);
    }

    /// <summary>
    /// Fields are stored before UpdateUI so that panels read the new item through ItemId,
    /// NeedNumber and SourceHud.
    /// </summary>
    public virtual void SetData(int goodsId, int needNumber, HudType sourceHud)//虽然参数是物品ID,但这是一个通用名子
    {
        _sourceHud = sourceHud;
        _itemId = goodsId;
        _needNumber = needNumber;
        UpdateUI();
    }

    public virtual void OnRefreshItem(int itemId)
    {
        // Messages about other items are ignored.
        if (itemId == _itemId)
        {
            UpdateUI();
        }
    }
    /// <summary>
    /// Does nothing here; derived HUDs override it.
    /// </summary>
    public virtual void UpdateUI()
    {

    }


}
