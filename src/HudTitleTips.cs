/*
 * Shows a title pop-up with an icon, a name and a line of text. PlayTitleTip puts the item id,
 * text and height into a TipQueue that is built on first use, and the item is looked up in
 * _showTip only when the tip actually appears. Update advances the queue, and Instance opens the
 * hud when it isn't already open.
 */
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
        public float PosY;
    }

    private TipQueue<TitleTipInfo> _tips;

    private TipQueue<TitleTipInfo> Tips
    {
        get
        {
            if (_tips == null)
            {
                _tips = new TipQueue<TitleTipInfo>(_showTip, _hideTip);
            }
            return _tips;
        }
    }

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
        // If the hud is initialised again, a tip already on screen stays visible.
        if (!Tips.Showing)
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
        Tips.Play(new TitleTipInfo { ItemId = itemId, Text = text, PosY = posY }, duration, queue, callback);
    }

    private void _showTip(TitleTipInfo tip)
    {
        NewItemData itemData = DataManager.GetItemInfo(tip.ItemId);
        // An id missing from the item table still shows, named by its number, so id 5012 reads
        // "5012".
        string titleName = itemData != null ? itemData.Name : tip.ItemId.ToString();
        Debug.Log("[HudTitleTips] " + titleName + " " + tip.Text);

        TitleNameLbl.text = titleName;
        TipLbl.text = tip.Text;
        // Without item data the icon is left alone, so it keeps the sprite it showed last.
        if (itemData != null)
        {
            // Icons are loaded by the item's icon name from the goods folder under the texture
            // resource path.
            TitleIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + itemData.IconName);
        }
        // Only the height varies; x stays at 0.
        TipRoot.transform.localPosition = new Vector3(0, tip.PosY, 0);
        TipRoot.SetActive(true);
    }

    private void _hideTip()
    {
        TitleNameLbl.text = string.Empty;
        TipLbl.text = string.Empty;
        TipRoot.SetActive(false);
    }

    public override void Update()
    {
        base.Update();
        Tips.Update();
    }
}
