using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 称号提示：显示称号图标、名称和一句说明，到时自动隐藏
/// </summary>
public class HudTitleTips : HudBase
{
    public GameObject TipRoot;
    public UI2DSprite TitleIcon;
    public UILabel TitleNameLbl;
    public UILabel TipLbl;

    private class TitleTipInfo
    {
        public int ItemId;
        public string Text;
        public float Duration;
        public float PosY;
        public Callback Callback;
    }

    private List<TitleTipInfo> _waitingTips = new List<TitleTipInfo>();
    private TitleTipInfo _curTip;
    private float _remainTime;

    public static HudTitleTips Instance
    {
        get
        {
            HudTitleTips hud = HudManager.Instance.GetHud(HudType.HudTitleTips) as HudTitleTips;
            if (hud == null)
            {
                hud = HudManager.Instance.OpenHud(HudType.HudTitleTips, true) as HudTitleTips;
            }
            return hud;
        }
    }

    public override void Init()
    {
        base.Init();
        if (_curTip == null)
        {
            TipRoot.SetActive(false);
        }
    }

    /// <summary>
    /// 显示称号提示
    /// </summary>
    /// <param name="itemId">称号物品ID</param>
    /// <param name="text">说明</param>
    /// <param name="duration">显示秒数</param>
    /// <param name="posY">提示的高度</param>
    /// <param name="queue">为true时等当前提示显示完再显示，否则立即替换</param>
    /// <param name="callback">显示完的回调</param>
    public void PlayTitleTip(int itemId, string text, float duration = 1f, float posY = 0f, bool queue = false, Callback callback = null)
    {
        TitleTipInfo tip = new TitleTipInfo();
        tip.ItemId = itemId;
        tip.Text = text;
        tip.Duration = duration;
        tip.PosY = posY;
        tip.Callback = callback;

        if (queue && _curTip != null)
        {
            _waitingTips.Add(tip);
            return;
        }
        _showTip(tip);
    }

    private void _showTip(TitleTipInfo tip)
    {
        _curTip = tip;
        _remainTime = tip.Duration;

        NewItemData itemData = DataManager.GetItemInfo(tip.ItemId);
        string titleName = itemData != null ? itemData.Name : tip.ItemId.ToString();
        Debug.Log("[HudTitleTips] " + titleName + " " + tip.Text);

        TitleNameLbl.text = titleName;
        TipLbl.text = tip.Text;
        if (itemData != null)
        {
            TitleIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + itemData.IconName);
        }
        TipRoot.transform.localPosition = new Vector3(0, tip.PosY, 0);
        TipRoot.SetActive(true);
    }

    public override void Update()
    {
        base.Update();
        if (_curTip == null)
        {
            return;
        }
        _remainTime -= Time.unscaledDeltaTime;
        if (_remainTime > 0)
        {
            return;
        }

        TitleTipInfo endTip = _curTip;
        _curTip = null;
        TitleNameLbl.text = string.Empty;
        TipLbl.text = string.Empty;
        TipRoot.SetActive(false);
        if (endTip.Callback != null)
        {
            endTip.Callback();
        }

        if (_waitingTips.Count > 0)
        {
            TitleTipInfo next = _waitingTips[0];
            _waitingTips.RemoveAt(0);
            _showTip(next);
        }
    }
}
